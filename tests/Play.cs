using System.IO;
using System.Linq;
using UnityEngine;

// Starts the game through the example's scene-building code, as `dotnet run --project example` does, and plays
// commands of the start on it.
public static class Play
{
	// A new game on a fresh save (or on the given one), run until the title shows.
	public static string Boot(string prefs = null)
	{
		prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N") + ".txt");
		Engine.OnQuit = () => { };
		GameStart.Boot(prefs);
		Assert(GameStart.RunUntilTitle(60), "no title");
		return prefs;
	}

	// A new player registered (name and country), as the title's first visit asks; then the menu's chain runs.
	public static string Register(string name = "Rocky77")
	{
		return Do("A_Title/TouchToStart Press", "UIMessageBox/OK Press", "type PanelPlayerName/nameInput " + name,
			"PanelPlayerName/Next Press", "PanelPlayerCountry/listCountry/South_Korea Press", "PanelPlayerCountry/Next Press",
			"UIMessageBox/OK Press", "wait 1");
	}

	// Runs the commands; returns what the game printed meanwhile.
	public static string Do(params string[] commands)
	{
		return string.Concat(commands.Select(GameStart.Execute));
	}

	static void Assert(bool ok, string what)
	{
		if (!ok) throw new System.Exception(what);
	}
}
