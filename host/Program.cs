// The start: builds the scene, runs frames at a fixed step and reads commands from standard input,
// one a line: tap, press and release, swipe, drag, key, background and foreground, wait, state, quit.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string dataDir = findData();
		if (dataDir == null)
		{
			Console.Error.WriteLine("data/ not found");
			return 1;
		}
		bool quit = false;
		// Engine reset and saved values are loaded before Scene.Build, so the scene's scripts see
		// saved values when they wake.
		Engine.Reset();
		PlayerPrefs.Load(Path.Combine(Directory.GetCurrentDirectory(), "game.prefs"));
		// quit can be set from the device side as well as by the quit command; the loop tests it
		// before reading each line, so a quit raised during a frame stops further commands.
		AndroidJavaClass.OnQuit = () => quit = true;
		Scene.Build(dataDir);
		// One frame runs after building, before the first command is read.
		Engine.Step(Scene.FrameTime);

		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			// Empty entries are dropped, so repeated spaces don't shift the arguments; blank lines
			// and lines starting with # are skipped without an echo.
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			// Each command is echoed after "> " so that its output can be matched to it.
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "tap":
					if (words.Length < 3 || !Scene.Tap(words[1], words[2])) Console.WriteLine("no such screen or button");
					break;
				case "press":
					if (words.Length < 3 || !Scene.Press(words[1], words[2])) Console.WriteLine("no such screen or button");
					break;
				case "release":
					Scene.Release();
					break;
				case "swipe":
					float dx, dy;
					// Floats parse with the invariant culture, so "0.5" reads the same under any
					// locale; "swipe <Screen> <Object> 120 -40" gives dx 120, dy -40, and the
					// usage line also prints when Scene.Swipe returns false.
					if (words.Length < 5 || !float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
						|| !float.TryParse(words[4], NumberStyles.Float, CultureInfo.InvariantCulture, out dy) || !Scene.Swipe(words[1], words[2], dx, dy))
						Console.WriteLine("swipe <Screen> <Object> <dx> <dy>");
					break;
				case "drag":
					int x, y;
					if (words.Length < 4 || !int.TryParse(words[1], out x) || !int.TryParse(words[2], out y) || !Scene.Drag(x, y, words[3])) Console.WriteLine("drag <x> <y> <left|right|up|down>");
					break;
				case "key":
					KeyCode key;
					if (words.Length < 2 || !Enum.TryParse(words[1], out key)) { Console.WriteLine("no such key"); break; }
					Input.FeedKey(key);
					// One frame is stepped so the game reads the fed key during it.
					Engine.Step(Scene.FrameTime);
					break;
				case "wait":
					float seconds;
					if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { Console.WriteLine("wait <seconds>"); break; }
					Scene.Wait(seconds);
					break;
				case "background":
				case "foreground":
					// "background" passes true and "foreground" passes false.
					Scene.Background(words[0] == "background");
					break;
				case "state":
					Console.WriteLine(Scene.State());
					break;
				case "quit":
					quit = true;
					break;
				default:
					Console.WriteLine("commands: tap <Screen> <Button>, press <Screen> <Button>, release, swipe <Screen> <Object> <dx> <dy>, drag <x> <y> <left|right|up|down>, key <KeyCode>, background, foreground, wait <seconds>, state, quit");
					break;
			}
		}
		// The engine writes the saved values when the program ends.
		PlayerPrefs.Save();
		// "quit" is printed only when the loop stopped on quit, not at the end of input.
		if (quit) Console.WriteLine("quit");
		return 0;
	}

	private static string findData()
	{
		// From each start the search climbs parents up to the root, returning the first folder
		// that holds both data and Game.sln.
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "data")) && File.Exists(Path.Combine(d.FullName, "Game.sln")))
					return Path.Combine(d.FullName, "data");
		return null;
	}
}
