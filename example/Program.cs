// The start: does the engine's part of loading a scene (the game, or the pipe test scene with the argument
// "pipes") and running its frames. Each line of standard input is a number of frames and what is held
// during them: KeyCode names, the buttons Start and Fire1, axis values such as Horizontal=-0.6, and
// Mouse=<object name> for the mouse button pressed on that object. After each line it prints what the
// screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static readonly string[] pieceTags = { "valve", "splitter", "heart", "clump", "redcell", "whitecell" };

	static void Main(string[] args)
	{
		global::Main main = null;
		if (args.Length > 0 && args[0] == "pipes")
			Scenes.Pipes();
		else
			main = Scenes.Game();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 0 || !int.TryParse(words[0], out frames))
				continue;
			Hold(words.Skip(1));
			for (int i = 0; i < frames && !Application.quitRequested; i++)
			{
				PlayerLoop.RunFrame();
			}
			Show(main);
		}
	}

	// Holds these keys, buttons, Axis=value entries and Mouse=<object> alone.
	public static void Hold(IEnumerable<string> words)
	{
		Input.held.Clear();
		Input.axes.Clear();
		Input.mousePressedOn = null;
		foreach (string[] word in words.Select(w => w.Split('=')))
		{
			if (word.Length == 1)
				Input.held.Add(word[0]);
			else if (word[0] == "Mouse")
				Input.mousePressedOn = word[1];
			else
				Input.axes[word[0]] = float.Parse(word[1], CultureInfo.InvariantCulture);
		}
	}

	static void Show(global::Main main)
	{
		string state = main ? " state " + main.currentGameState : "";
		string music = main && main.audio.isPlaying ? " music " + main.audio.clip.name : "";
		string cameras = string.Join(",", UnityEngine.Object.FindObjectsOfType<Camera>().Select(c => c.name));
		Console.WriteLine("== t " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + state + " camera " + cameras + music);
		foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>().Where(t => t.text != ""))
		{
			Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.text != ""))
		{
			Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
		}
		foreach (string box in GUI.boxes)
		{
			Console.WriteLine("  box: " + box);
		}
		if (!main)
		{
			Console.WriteLine("  camera at " + Camera.mainCamera.transform.position + ", pipes " + GameObject.Find("GameObject").GetComponent<TestSpawnPipes>().pipes.Count);
			return;
		}
		Console.WriteLine("  craft at " + main.nano.transform.position + ", speed " + main.nano.GetComponent<FlightControls>().forwardSpeed);
		if (!main.overheadCamera.activeInHierarchy)
			return;
		foreach (GameObject piece in pieceTags.SelectMany(GameObject.FindGameObjectsWithTag).Where(p => !p.transform.parent))
		{
			ShowPiece(piece.transform, "  ");
		}
	}

	// A piece and, under it, the pieces it holds; a piece's own tagged parts are left out.
	static void ShowPiece(Transform piece, string indent)
	{
		Console.WriteLine(indent + piece.name + " " + piece.position);
		foreach (Transform child in piece)
		{
			if (pieceTags.Contains(child.tag) && (child.tag == "valve" || child.tag != piece.tag))
				ShowPiece(child, indent + "  ");
		}
	}
}
