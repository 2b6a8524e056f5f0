using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the start's scene as a player does: held input and frames run.
static class Play
{
	// Runs frames with what the start's input line would hold.
	public static void Run(int frames, params string[] held)
	{
		Program.Hold(held);
		for (int i = 0; i < frames; i++)
		{
			PlayerLoop.RunFrame();
		}
	}

	// Starts level 1, waits out the countdown and takes the cells and clumps out of the craft's way.
	public static Main Fly()
	{
		Main main = Scenes.Game();
		Run(1, "Space");
		Run(600);
		foreach (GameObject piece in new[] { "redcell", "whitecell", "clump" }.SelectMany(GameObject.FindGameObjectsWithTag))
		{
			Object.Destroy(piece);
		}
		return main;
	}

	// Flies into the first fork, holds these keys for a frame there, then flies on until the craft wins or dies.
	public static void Fork(Main main, params string[] held)
	{
		Nano nano = main.nano.GetComponent<Nano>();
		for (int i = 0; i < 20000 && nano.leftText.text == ""; i++)
		{
			Run(1);
		}
		Assert.Equal("<--", nano.leftText.text);
		Assert.Equal("-->", nano.rightText.text);
		Run(1, held);
		for (int i = 0; i < 1000 && main.currentGameState == Main.GameState.playing; i++)
		{
			Run(1);
		}
	}

	// The key for the first fork's branch that leads to the heart.
	public static string HeartSide()
	{
		Transform left = GameObject.Find("splitter0").transform.Cast<Transform>().First(t => t.name.StartsWith("splitValveLeft"));
		return left.GetComponentsInChildren<Transform>().Any(t => t.name == "heart") ? "A" : "D";
	}

	public static Animation Door(string name)
	{
		return GameObject.Find("splitter0").transform.FindChild(name).animation;
	}
}
