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

	// The server stand-in in-process on free loopback ports; the game's settings (in a copy of Resources/) point at it.
	public static ServerStub StartServer(string state = null)
	{
		System.Net.Sockets.TcpListener[] free = Enumerable.Range(0, 3).Select(_ => new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0)).ToArray();
		foreach (var l in free) l.Start();
		int[] ports = free.Select(l => ((System.Net.IPEndPoint)l.LocalEndpoint).Port).ToArray();
		foreach (var l in free) l.Stop();
		string data = Path.Combine(Path.GetTempPath(), "game-test-data"), resources = Path.Combine(RepoData, "Resources");
		foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(data, "Resources", Path.GetRelativePath(resources, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy, true);
		}
		string settings = Path.Combine(data, "Resources", "setting.xml");
		File.WriteAllText(settings, File.ReadAllText(settings).Replace(":8090", ":" + ports[0]).Replace(">8091<", ">" + ports[1] + "<").Replace(">8092<", ">" + ports[2] + "<"));
		Engine.DataPath = data;
		return ServerStub.Start(ports[0], ports[1], ports[2], state);
	}

	static readonly string RepoData = Engine.DataPath;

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
