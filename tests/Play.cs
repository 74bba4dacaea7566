using System.IO;
using System.Linq;
using System.Reflection;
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
		ResetStatics();
		GameStart.Boot(prefs);
		Random.seed = 7; // the same fight each run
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

	// Each test starts the game as a new process would: the game's static fields get back their first values.
	static System.Collections.Generic.Dictionary<FieldInfo, object> statics;

	static void ResetStatics()
	{
		if (statics == null)
		{
			statics = new System.Collections.Generic.Dictionary<FieldInfo, object>();
			foreach (System.Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null);
			}
			return;
		}
		foreach (var field in statics) field.Key.SetValue(null, field.Value);
	}

	static void Assert(bool ok, string what)
	{
		if (!ok) throw new System.Exception(what);
	}
}
