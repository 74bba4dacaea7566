// The start: what the engine does when the game is launched. Boot builds the splash scene (CI) and registers the
// main scene under the name CI loads; both are described in Resources/Scene/. Run reads player commands.
using System;
using System.IO;
using UnityEngine;

public static class GameStart
{
	public const string MainScene = "Main";

	// The PlayerPrefs file is prefsPath (null: the engine's default under the persistent data path).
	public static void Boot(string prefsPath)
	{
		Engine.Reset();
		if (prefsPath != null) Engine.PrefsPath = Path.GetFullPath(prefsPath);
		Engine.RegisterScene(MainScene, () => SceneData.Load(MainScene));
		SceneData.Load("Splash");
	}

	// Runs frames until the title panel is shown (at most the given time); true when it is.
	public static bool RunUntilTitle(float seconds)
	{
		for (float t = 0; t < seconds; t += Engine.FixedStep)
		{
			Engine.Frame();
			if (!Commands.IsShown("A_Title")) continue;
			Engine.RunSeconds(0.1f); // its texts start
			return true;
		}
		return false;
	}

	// Runs one command line and returns what was printed meanwhile.
	public static string Execute(string commandLine)
	{
		TextWriter previous = Console.Out;
		StringWriter text = new StringWriter();
		Console.SetOut(text);
		try { Do(commandLine); }
		finally { Console.SetOut(previous); }
		return text.ToString();
	}

	static void Do(string commandLine)
	{
		try { Commands.Execute(commandLine); }
		catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
	}

	// Prints as it goes: quitting the game (CommonAction.Quit) ends the process at once.
	public static void Run(TextReader input, TextWriter output)
	{
		Console.SetOut(output);
		Do("start");
		for (string line; (line = input.ReadLine()) != null;)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			output.WriteLine("> " + line);
			Do(line);
			output.Flush();
		}
	}
}
