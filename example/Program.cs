// The start: the stand-in server on a free loopback port, a scene (Title, or --scene NAME), then typed
// commands from stdin, the screen printed after each. Saved prefs stay in example/save/.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int at = Array.IndexOf(args, "--scene");
		string scene = at >= 0 && at + 1 < args.Length ? args[at + 1] : AppConfig.TitleSceneName;
		if (Array.IndexOf(Scenes.Names, scene) < 0)
		{
			Console.Error.WriteLine("No scene " + scene + ". Scenes: " + string.Join(", ", Scenes.Names));
			return 2;
		}
		// The stand-ins echo what they print; the screens below carry those lines.
		var screen = Console.Out;
		Console.SetOut(TextWriter.Null);
		var player = new Player(Path.Combine(Here(), "save"), scene);
		screen.Write(player.Look());
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "")
				continue;
			if (line == "quit")
				break;
			screen.WriteLine("$ " + line);
			screen.Write(player.Do(line));
		}
		player.Dispose();
		return 0;
	}

	static string Here([CallerFilePath] string file = "")
	{
		return Path.GetDirectoryName(file);
	}
}
