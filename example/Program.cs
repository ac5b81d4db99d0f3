// Plays the engine's part for a person at the terminal: starts the game on the engine stand-in
// and runs frames for the commands read from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int width = 1280, height = 720;
		// Reads "--screen WxH" pairs, and the last pair given wins; for example, "--screen
		// 800x600" gives width 800 and height 600. The bound i + 1 < args.Length skips a trailing
		// "--screen" that has no value.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] != "--screen") continue;
			string[] size = args[i + 1].Split('x');
			width = int.Parse(size[0]);
			height = int.Parse(size[1]);
		}
		Runner.SetPlatform(RuntimePlatform.Android);
		Runner.SetScreen(width, height);
		Scenes.Register();
		Runner.LoadScene("MainMenu");
		Runner.Step();
		Console.WriteLine("Commands: click X Y, drag X1 Y1 X2 Y2, key NAME, wait S, background, show, objects, quit (GUI pixels, origin top left)");

		string line;
		// The loop ends on end of input (null) or on "quit", and both paths reach
		// SendApplicationQuit below. Blank lines are skipped.
		while ((line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			if (word[0] == "quit") break;
			// A missing argument, an unparsable number or an unknown key name prints the usage
			// line and keeps the loop running; any other exception ends the program.
			try { Run(word); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("usage: click X Y | drag X1 Y1 X2 Y2 | key NAME | wait S | background | show | objects | quit");
			}
		}
		Runner.SendApplicationQuit();
	}

	private static float number(string _word) { return float.Parse(_word, CultureInfo.InvariantCulture); }

	/// <summary>Pointer events come in GUI pixels (origin top left) and go to the engine with Unity's origin, bottom left.</summary>
	private static void Run(string[] _word)
	{
		switch (_word[0])
		{
			case "click":
				// Flips y to Unity's bottom-left origin: on a 720-pixel-high screen, "click 100
				// 50" presses and releases at (100, 670).
				Runner.Press(number(_word[1]), Screen.height - number(_word[2]));
				Runner.Release(number(_word[1]), Screen.height - number(_word[2]));
				break;
			case "drag":
				float x1 = number(_word[1]), y1 = number(_word[2]), x2 = number(_word[3]), y2 = number(_word[4]);
				Runner.Press(x1, Screen.height - y1);
				// Moves in four equal steps: "drag 0 0 100 0" moves to x = 25, 50, 75 and 100
				// before the release.
				for (int i = 1; i <= 4; i++)
					Runner.Move(x1 + (x2 - x1) * i / 4f, Screen.height - (y1 + (y2 - y1) * i / 4f));
				Runner.Release(x2, Screen.height - y2);
				break;
			case "key":
				Runner.Key((KeyCode)Enum.Parse(typeof(KeyCode), _word[1]));
				break;
			case "wait":
				Runner.RunSeconds(number(_word[1]));
				// wait, show, objects and unknown commands return here and skip the stepping at
				// the end; click, drag, key and background fall through to it.
				return;
			case "background":
				Runner.SendApplicationPause(true);
				Runner.Step();
				Runner.SendApplicationPause(false);
				break;
			case "show":
				// Prints only the items with some opacity whose rect overlaps the screen.
				foreach (DrawItem item in Runner.lastFrame)
					if (item.alpha > 0 && item.rect.xMax > 0 && item.rect.yMax > 0 && item.rect.x < Screen.width && item.rect.y < Screen.height)
						Console.WriteLine(item);
				return;
			case "objects":
				foreach (UnityEngine.Object found in UnityEngine.Object.FindSceneObjectsOfType(typeof(GameObject)))
				{
					GameObject go = (GameObject)found;
					List<string> components = new List<string>();
					foreach (Component c in go.GetComponents(typeof(Component)))
						if (!(c is Transform)) components.Add(c.GetType().Name);
					Console.WriteLine(go.name + " " + go.transform.position + " " + string.Join(" ", components));
				}
				return;
			default:
				Console.WriteLine("unknown command: " + _word[0]);
				return;
		}
		// Runs at least one frame, then keeps stepping while the runner reports input still
		// pending.
		do Runner.Step(); while (Runner.HasPendingInput());
	}
}
