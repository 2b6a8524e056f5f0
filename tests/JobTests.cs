/*
 * Plays the game and pipe scenes as a player would, with Play's helpers holding keys and running
 * frames, and checks what each job leaves on screen or in the scene. Every test builds a fresh
 * scene first. It then reads Main's labels, cameras and state, along with objects found by name or
 * tag. Input, GUI.boxes and Application.quitRequested are shared static state, which is why Play
 * turns off parallel test runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// One test a job of ../shared/JOBS.md, through the start's scene.
public class JobTests
{
	[Fact]
	public void TitleScreenPlaysItsMusicAndTakesItsKeys()
	{
		Main main = Scenes.Game();
		Run(1);
		Assert.Equal("Press Start to Play", main.onScreenText2.text);
		Assert.Equal("titleMusic", main.audio.clip.name);
		Assert.True(main.audio.isPlaying);
		// Q leaves the title for the controls state, and Escape asks the application to quit.
		Run(1, "Q");
		Assert.Equal(Main.GameState.controls, main.currentGameState);
		Run(1, "Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void SpaceStartsALevelAfterItsCountdownAndRRestartsIt()
	{
		Main main = Scenes.Game();
		Run(1);
		Run(2, "Space");
		Assert.Equal("Level 1", main.levelLabel.text);
		Assert.Equal("10", main.timeTilStartLabel.text);
		Assert.True(main.overheadCamera.activeInHierarchy);
		// At 1/60 s a frame, 600 frames is exactly the ten-second countdown.
		Run(600);
		Assert.False(main.overheadCamera.activeInHierarchy);
		Assert.True(main.nanoCamera.activeInHierarchy);
		Assert.Equal("gameMusic", main.audio.clip.name);
		Assert.False(main.nano.GetComponent<Nano>().isDead);
		Assert.True(main.nano.transform.FindChild("bomb").gameObject.renderer.enabled);
		Assert.Equal(60, main.nano.GetComponent<FlightControls>().forwardSpeed);
		// R restarts the level, so the countdown is back at 10.
		Run(2, "R");
		Assert.Equal("10", main.timeTilStartLabel.text);
	}

	[Fact]
	public void StartingALevelGeneratesItsPieces()
	{
		Main main = Scenes.Game();
		Run(1, "Space");
		GameObject origValve = GameObject.Find("origValve");
		Assert.Single(GameObject.FindGameObjectsWithTag("splitter"));
		Assert.StartsWith("splitValve", GameObject.Find("heart").transform.parent.name);
		Assert.Same(origValve.rigidbody, main.nano.GetComponent<ConfigurableJoint>().connectedBody);
		// The overhead camera's height is 0.7 times the heart's z, checked to three decimals.
		Assert.Equal(0.7f * GameObject.Find("heart").transform.position.z, main.overheadCamera.transform.position.y, 3);
		Assert.True(main.levelLoaded);
	}

	[Fact]
	public void TheCraftFliesForwardAndSteers()
	{
		Main main = Fly();
		Vector3 before = main.nano.transform.position;
		Run(30, "D", "W");
		Vector3 moved = main.nano.transform.position - before;
		// Forward speed is 60 and D and W add 20 sideways and 10 up, all per second. Over 30
		// frames at 1/60 s this moves the craft 30 units in z, 10 in x and 5 in y.
		Assert.Equal(30 * 60 * Time.deltaTime, moved.z, 3);
		Assert.Equal(30 * 20 * Time.deltaTime, moved.x, 3);
		Assert.Equal(30 * 10 * Time.deltaTime, moved.y, 3);
	}

	[Fact]
	public void TheHeartsSideOfTheForkOpensItsDoorAndWinsAndTheNextLevelHasOneForkMore()
	{
		Main main = Fly();
		// HeartSide gives A for the left branch or D for the right one, so the door checked is on
		// the heart's side.
		string side = HeartSide();
		Fork(main, side);
		Assert.Equal("VDoors_openloop", Door(side == "A" ? "doorLeft" : "doorRight").played);
		Assert.Equal(Main.GameState.victory, main.currentGameState);
		Assert.Null(main.nano.GetComponent<ConfigurableJoint>());
		Assert.Null(GameObject.Find("heart"));
		// WIN appears only after a delay, which 90 frames covers.
		Run(90);
		Assert.Equal("WIN!", main.statusLabel.text);
		Run(2, "Space");
		Assert.Equal("Level 2", main.levelLabel.text);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("splitter").Length);
	}

	[Fact]
	public void PickupsCountAndHazardsKill()
	{
		Main main = Fly();
		Assert.Equal("origValve", main.nano.GetComponent<Nano>().currentValve.name);
		MazeGen mazeGen = main.GetComponent<MazeGen>();
		// The cell is 5 units ahead, and at 60 units a second the craft covers 10 units in 10
		// frames, so it reaches the cell.
		Object.Instantiate(mazeGen.redCellPrefab, main.nano.transform.position + 5 * Vector3.forward, Quaternion.identity);
		Run(10);
		Assert.Equal("1  Red Cells", main.redCountText.text);
		Assert.Empty(GameObject.FindGameObjectsWithTag("redcell"));
		// A red cell speeds up only a craft under the cap, so at 60 the speed stays the same.
		Assert.Equal(60, main.nano.GetComponent<FlightControls>().forwardSpeed);
		Object.Instantiate(mazeGen.whiteCellPrefab, main.nano.transform.position + 5 * Vector3.forward, Quaternion.identity);
		Run(10);
		Assert.Empty(GameObject.FindGameObjectsWithTag("whitecell"));
		Assert.Equal(Main.GameState.dead, main.currentGameState);
		Assert.Equal("Avoid the crud!", main.adviceLabel.text);
	}

	[Fact]
	public void NoChoiceAtTheForkFailsAndSpaceRestartsTheLevel()
	{
		Main main = Fly();
		// No keys are held at the fork, so the craft goes straight on.
		Fork(main);
		Assert.Equal("FAIL", main.statusLabel.text);
		Assert.Equal("You should have turned.", main.adviceLabel.text);
		Assert.False(main.nano.transform.FindChild("cage").gameObject.renderer.enabled);
		Assert.Equal(0, main.nano.GetComponent<FlightControls>().forwardSpeed);
		Run(2, "Space");
		Assert.Equal("Level 1", main.levelLabel.text);
		Assert.Equal("10", main.timeTilStartLabel.text);
		Assert.Single(GameObject.FindGameObjectsWithTag("splitter"));
	}

	[Fact]
	public void PiecesLeftBehindTheShipAreRemoved()
	{
		Main main = Fly();
		// The clump lies 15 units behind the craft and 50 above it. It is still there after 3
		// frames and gone after 8, so it is removed only some frames after the craft has passed
		// it.
		GameObject clump = (GameObject)Object.Instantiate(main.GetComponent<MazeGen>().clumpAprefab, main.nano.transform.position + new Vector3(0, 50, -15), Quaternion.identity);
		Run(3);
		Assert.True(clump);
		Run(5);
		Assert.False(clump);
	}

	[Fact]
	public void TheTitleHeartSpins()
	{
		Main main = Scenes.Game();
		Run(1);
		Quaternion before = main.titleHeart.transform.rotation;
		Run(1);
		Assert.NotEqual(before, main.titleHeart.transform.rotation);
		// It turns about its own right axis, speed radians a second.
		main.titleHeart.transform.rotation = Quaternion.Euler(0, 90, 0);
		Vector3 right = main.titleHeart.transform.right;
		Vector3 forward = main.titleHeart.transform.forward;
		Run(1);
		// An unchanged right axis shows that the turn is about that axis.
		Assert.Equal(0, (main.titleHeart.transform.right - right).magnitude, 3);
		float turn = main.titleHeart.GetComponent<AutoRotate>().speed * Time.deltaTime;
		// A unit vector turned by an angle t moves by a chord of 2·sin(t/2), with t equal to speed
		// times deltaTime.
		Assert.Equal(2 * System.Math.Sin(turn / 2), (main.titleHeart.transform.forward - forward).magnitude, 3);
	}

	[Fact]
	public void AClickOnAPipePieceShowsItsEnd()
	{
		Scenes.Game();
		Run(1, "Space");
		// Clicking origValve fills a GUI box with that piece's tube end.
		Run(1, "Mouse=origValve");
		Assert.Equal("tubeEnd: 0", GUI.boxes.Single());
		Run(1);
		// The box is gone on the next frame without a click.
		Assert.Empty(GUI.boxes);
	}

	[Fact]
	public void ThePipeSceneSpawnsAPieceAheadEachTimeTheCameraPassesTheCurrentEnd()
	{
		Scenes.Pipes();
		Run(1);
		TestSpawnPipes spawner = GameObject.Find("GameObject").GetComponent<TestSpawnPipes>();
		Assert.Equal(3, spawner.pipes.Count);
		Run(5, "A");
		// Moving the camera back to -25 adds no piece, because only passing the current end ahead
		// does that.
		Assert.Equal(-25, Camera.mainCamera.transform.position.x);
		Assert.Equal(3, spawner.pipes.Count);
		Run(26, "D");
		Assert.Equal(4, spawner.pipes.Count);
		for (int i = 1; i < spawner.pipes.Count; i++)
		{
			// Each piece starts exactly where the previous piece's tube end lies.
			Assert.Equal(spawner.pipes[i - 1].tubeEnd.position, spawner.pipes[i].transform.position);
		}
		Assert.Equal(new Vector3(-20, 0, 0), spawner.pipes[0].transform.position);
	}
}
