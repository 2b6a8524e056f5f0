/*
 * Checks single rules of the flight controls, the craft, the level generator and the game loop.
 * Many tests set a field, call GenerateLevel or send a message straight to the scene instead of
 * playing up to that point. Theory rows pair each input with the one result it should give. The
 * tests rely on Play's fixed frame of 1/60 s for their numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The rules the jobs rest on, by the part that holds them.
public class FlightControlsTests
{
	/// <summary>
	/// A stick at 0.2 is inside the dead zone, and 0.625 gives 5 units a second. D adds 20 to that,
	/// and a craft that is not flying does not move at all.
	/// </summary>
	[Theory]
	[InlineData("0.2", "", false, 0)]
	[InlineData("0.625", "", false, 5)]
	[InlineData("0.625", "D", false, 25)]
	[InlineData("0.625", "D", true, 0)]
	public void SteeringTakesTheStickOutsideItsDeadZoneAndTheKeysWhileAlive(string stick, string key, bool dead, float sideSpeed)
	{
		// The dead row uses the title scene, where the craft is not yet flying.
		Main main = dead ? Scenes.Game() : Fly();
		Run(1);
		float x = main.nano.transform.position.x;
		Run(1, key, "Horizontal=" + stick);
		// The sideways step is the speed per second times one frame's deltaTime, checked to four
		// decimals.
		Assert.Equal(sideSpeed * Time.deltaTime, main.nano.transform.position.x - x, 4);
	}
}

public class NanoTests
{
	[Fact]
	public void WithBothSidesHeldTheChoiceIsRight()
	{
		// With both keys held at once, the right branch is the one chosen.
		Fork(Fly(), "A", "D");
		Assert.NotNull(Door("doorRight").played);
		Assert.Null(Door("doorLeft").played);
	}

	[Fact]
	public void TheWrongBranchClosesItsDoorAndDies()
	{
		Main main = Fly();
		string wrong = HeartSide() == "A" ? "D" : "A";
		Fork(main, wrong);
		Assert.Equal("VDoors_closedloop", Door(wrong == "A" ? "doorLeft" : "doorRight").played);
		Assert.Equal("Wrong Way!", main.adviceLabel.text);
	}

	[Fact]
	public void ARedCellUnderTheCapAddsThreeToTheSpeed()
	{
		Main main = Fly();
		// At 50 the speed is under the cap, so one red cell brings it to 53.
		main.nano.GetComponent<FlightControls>().forwardSpeed = 50;
		Object.Instantiate(main.GetComponent<MazeGen>().redCellPrefab, main.nano.transform.position + 5 * Vector3.forward, Quaternion.identity);
		Run(10);
		Assert.Equal(53, main.nano.GetComponent<FlightControls>().forwardSpeed);
	}

	[Fact]
	public void AClumpOnTheWayKillsAndIsRemoved()
	{
		Main main = Fly();
		// This clump sits 8 units ahead and 4 below, still in the craft's path.
		Object.Instantiate(main.GetComponent<MazeGen>().clumpBprefab, main.nano.transform.position + new Vector3(0, -4, 8), Quaternion.identity);
		Run(10);
		Assert.Empty(GameObject.FindGameObjectsWithTag("clump"));
		Assert.Equal("Avoid the crud!", main.adviceLabel.text);
	}
}

public class MazeGenTests
{
	/// <summary>
	/// These are the tags that generated level pieces carry.
	/// </summary>
	static readonly string[] pieceTags = { "valve", "heart", "clump", "splitter", "redcell", "whitecell" };

	[Fact]
	public void SizeThreeGivesThreeForksWithTwoBranchesAndTheHeartBelowOneOfTheLastTwo()
	{
		Main main = Scenes.Game();
		Run(1);
		main.GetComponent<MazeGen>().GenerateLevel(3);
		GameObject[] splitters = GameObject.FindGameObjectsWithTag("splitter");
		Assert.Equal(3, splitters.Length);
		foreach (GameObject splitter in splitters)
		{
			Assert.Contains(splitter.transform.Cast<Transform>(), t => t.name.StartsWith("splitValveLeft"));
			Assert.Contains(splitter.transform.Cast<Transform>(), t => t.name.StartsWith("splitValveRight"));
		}
		Transform branch = GameObject.Find("heart").transform.parent;
		Assert.StartsWith("splitValve", branch.name);
		// With size 3 the forks are numbered 0 to 2, so the heart hangs from a branch of the last
		// fork.
		Assert.Equal("splitter2", branch.parent.name);
	}

	[Fact]
	public void ClearLevelLeavesNoPieceOfAnyTag()
	{
		Main main = Scenes.Game();
		Run(1);
		MazeGen mazeGen = main.GetComponent<MazeGen>();
		mazeGen.GenerateLevel(2);
		mazeGen.ClearLevel();
		// Destroy takes effect only at the end of a frame, so one frame must run before checking
		// that every piece is gone.
		Run(1);
		Assert.Empty(pieceTags.SelectMany(GameObject.FindGameObjectsWithTag));
	}

	[Fact]
	public void TheCraftsJointIsConnectedToOrigValveWhetherItHadOneOrNotKeepingTheLimitItRead()
	{
		Main main = Scenes.Game();
		Run(1);
		MazeGen mazeGen = main.GetComponent<MazeGen>();
		ConfigurableJoint joint = main.nano.GetComponent<ConfigurableJoint>();
		// The limit is set before the first generation, and a joint rebuilt later must keep it.
		joint.linearLimit = new SoftJointLimit { limit = 7 };
		mazeGen.GenerateLevel(1);
		Assert.Same(GameObject.Find("origValve").rigidbody, joint.connectedBody);
		// Removing the joint forces the next generation to build a new one.
		Object.Destroy(joint);
		mazeGen.ClearLevel();
		Run(1);
		mazeGen.GenerateLevel(1);
		ConfigurableJoint rebuilt = main.nano.GetComponent<ConfigurableJoint>();
		Assert.Same(GameObject.Find("origValve").rigidbody, rebuilt.connectedBody);
		Assert.Equal(7, rebuilt.linearLimit.limit);
		Assert.Equal(ConfigurableJointMotion.Locked, rebuilt.xMotion);
		Assert.Equal(ConfigurableJointMotion.Free, rebuilt.zMotion);
	}
}

public class MainTests
{
	[Fact]
	public void TheCountdownRoundsUpAndNeverShowsZero()
	{
		Main main = Scenes.Game();
		Run(1, "Space");
		// After 408 frames at 1/60 s, 6.8 s have passed and 3.2 s remain, which rounds up to 4.
		// After 190 more frames about 0.03 s is left, which still shows 1 rather than 0.
		Run(407);
		// 3.2 s left.
		Assert.Equal("4", main.timeTilStartLabel.text);
		Run(190);
		Assert.Equal("1", main.timeTilStartLabel.text);
	}

	[Theory]
	[InlineData("", "Try again.")]
	[InlineData("wrong", "Wrong Way!")]
	[InlineData("hit", "Avoid the crud!")]
	[InlineData("slow", "You should have turned.")]
	public void EachDeathCauseShowsItsAdvice(string cause, string advice)
	{
		Main main = Scenes.Game();
		Run(1);
		// An empty cause string gets the generic "Try again." advice.
		main.gameObject.SendMessage("NanoDied", cause, SendMessageOptions.DontRequireReceiver);
		Run(1);
		Assert.Equal("FAIL", main.statusLabel.text);
		Assert.Equal(advice, main.adviceLabel.text);
	}

	[Fact]
	public void EveryWinShowsOneOfItsFourAdviceLines()
	{
		Main main = Scenes.Game();
		Run(1);
		string[] lines = { "Boom.", "Sweet Victory.", "Level Complete.\nSuper Duper!", "Level Complete." };
		// The advice line is picked at random, so thirty rounds give each line a chance to appear.
		// Clearing the label first stops an old line from passing, and waiting 91 frames outlasts
		// the 90-frame delay before a win shows.
		for (int i = 0; i < 30; i++)
		{
			main.adviceLabel.text = "";
			main.gameObject.SendMessage("LevelComplete", SendMessageOptions.DontRequireReceiver);
			Run(91);
			Assert.Contains(main.adviceLabel.text, lines);
		}
	}
}
