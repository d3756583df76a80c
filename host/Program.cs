using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for this game. It builds the scenes, loads the splash, then
/// runs frames from the commands read on standard input, one a line.
/// </summary>
public static class Program
{
	private const string Usage = "usage: dotnet run --project host [-- [--save DIR] [--data DIR] [--platform LinuxPlayer|Android] [--free]]";

	public static int Main(string[] args)
	{
		bool freemium = false;
		Application.persistentDataPath = Path.GetFullPath("save");
		Application.dataPath = Path.GetFullPath("data");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save" && i + 1 < args.Length)
				Application.persistentDataPath = Path.GetFullPath(args[++i]);
			else if (args[i] == "--data" && i + 1 < args.Length)
				Application.dataPath = Path.GetFullPath(args[++i]);
			else if (args[i] == "--platform" && i + 1 < args.Length && Enum.TryParse(args[++i], true, out RuntimePlatform platform))
				Application.platform = platform;
			else if (args[i] == "--free")
				freemium = true;
			else
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
		}
		Scenes.Start(freemium);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Run(line, Console.Out))
				break;
		return 0;
	}

	/// <summary>
	/// Runs one command: wait N, click X Y, press X Y, move X Y, release, key escape, screen or
	/// quit (X and Y in GUI pixels, y from the top). False on quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		try
		{
			return Command(line, output);
		}
		catch (FormatException)
		{
			output.WriteLine("not a number in: " + line);
			return true;
		}
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static bool Command(string line, TextWriter output)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0] + "/" + words.Length)
		{
		case "wait/2":
			Engine.Frames(int.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "click/3":
			Engine.Press(Number(words[1]), Number(words[2]));
			Engine.Frame();
			Engine.Release();
			Engine.Frame();
			break;
		case "press/3":
			Engine.Press(Number(words[1]), Number(words[2]));
			Engine.Frame();
			break;
		case "move/3":
			Engine.Move(Number(words[1]), Number(words[2]));
			Engine.Frame();
			break;
		case "release/1":
			Engine.Release();
			Engine.Frame();
			break;
		case "key/2" when words[1] == "escape":
			Engine.Escape();
			Engine.Frame();
			break;
		case "screen/1":
			foreach (Drawn d in Engine.drawn)
				output.WriteLine(d);
			break;
		case "quit/1":
			return false;
		default:
			output.WriteLine("unknown command: " + line);
			break;
		}
		return true;
	}
}
