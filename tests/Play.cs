using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

// Starts the game through the example's scene-building code, as `dotnet run --project example` does, and plays
// commands of the start on it. Each start reads its own copy of Resources/ whose server addresses point at the
// test's own server stand-in (WithServer), or, without one, at loopback ports that refuse every connection.
public static class Play
{
	static readonly string RepoData = Engine.DataPath;
	static ServerStub server;
	static string data;

	// Bound and never listening: a connection there is refused, and no other program can take these ports.
	static readonly Socket[] closedPorts = Enumerable.Range(0, 3).Select(_ =>
	{
		Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
		return s;
	}).ToArray();

	// The save of the last start.
	public static string Prefs;

	// A new game on a fresh save (or on the given one), run until the title shows (or only begun); returns what it
	// printed meanwhile.
	public static string Boot(string prefs = null, bool untilTitle = true)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");
		Engine.OnQuit = () => { };
		ResetStatics();
		WWW2.instances.Clear(); // the last start's requests, still queued, would hold up this one's
		Engine.DataPath = Settings(server != null ? new[] { server.HttpPort, server.PublisherPort, server.ReceiptPort }
			: closedPorts.Select(s => ((IPEndPoint)s.LocalEndPoint).Port).ToArray());
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			GameStart.Boot(Prefs);
			UnityEngine.Random.seed = 7; // the same fight each run
			Assert(!untilTitle || GameStart.RunUntilTitle(60), "no title");
		}
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	// A copy of Resources/ whose settings name these HTTP, publisher and receipt ports; the last start's goes.
	static string Settings(int[] ports)
	{
		if (data != null) Directory.Delete(data, true);
		data = Path.Combine(Path.GetTempPath(), "game-test-data-" + Guid.NewGuid().ToString("N"));
		string resources = Path.Combine(RepoData, "Resources");
		foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(data, "Resources", Path.GetRelativePath(resources, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		string settings = Path.Combine(data, "Resources", "setting.xml");
		File.WriteAllText(settings, File.ReadAllText(settings).Replace(":8090", ":" + ports[0]).Replace(">8091<", ">" + ports[1] + "<").Replace(">8092<", ">" + ports[2] + "<"));
		return data;
	}

	// The server stand-in in-process on free loopback ports (keeping its state in the given file), until StopServer;
	// the starts made meanwhile point at it.
	public static ServerStub StartServer(string state = null)
	{
		for (int i = 0; server == null; i++)
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			try { server = ServerStub.Start(port, 0, 0, state); }
			catch (HttpListenerException) when (i < 9) { } // taken meanwhile by another program: another port
		}
		return server;
	}

	public static void StopServer()
	{
		System.Threading.Thread.Sleep(300); // the answers to requests already sent go out first
		server.Stop();
		server = null;
	}

	public static void WithServer(Action<ServerStub> job, string state = null)
	{
		StartServer(state);
		try { job(server); }
		finally { StopServer(); }
	}

	// A new player registered (name and country), as the title's first visit asks; then the menu's chain runs.
	public static string Register(string name = "Rocky77")
	{
		return Do("A_Title/TouchToStart Press", "UIMessageBox/OK Press", "type PanelPlayerName/nameInput " + name,
			"PanelPlayerName/Next Press", "PanelPlayerCountry/listCountry/South_Korea Press", "PanelPlayerCountry/Next Press")
			+ (GameCenterHelper.isGameCenterAvailable ? Do("UIMessageBox/Yes Press") : "") + Do("UIMessageBox/OK Press", "wait 1"); // iOS asks about Game Center
	}

	// A new player registered on a fresh save, on the main menu with its popups (notice, gift, sale, daily event)
	// answered; returns all the game printed.
	public static string Menu(string name = "Rocky77")
	{
		string log = Boot() + Register(name) + Do("wait 2") + Answer();
		Assert(Commands.IsShown("Panel_Main_Village"), "no menu");
		return log;
	}

	// Answers the popups in the way (message boxes, level-up, achievement and reward popups) one by one, running
	// frames when none is shown, until done() holds (by default: until no popup is left); returns what the game printed.
	public static string Answer(Func<bool> done = null)
	{
		done = done ?? (() => !Commands.IsShown("PopupBg"));
		string log = "";
		for (int i = 0; i < 20 && !done(); i++)
			log += Do(Commands.IsShown("UIMessageBox") ? "UIMessageBox/OK Press" : Commands.IsShown("PopupStatusUpgrade") ? "PopupStatusUpgrade/Close Press"
				: Commands.IsShown("PopupAchievementComplete") ? "PopupAchievementComplete/OK Press"
				: Commands.IsShown("Panel_Popup_DailyEvent_Reward") ? "Panel_Popup_DailyEvent_Reward/OK Press" : "wait 1", "wait 0.5");
		return log;
	}

	// Runs the commands; returns what the game printed meanwhile.
	public static string Do(params string[] commands)
	{
		return string.Concat(commands.Select(c => { string o = GameStart.Execute(c); Assert(!o.Contains("error: unknown command"), o); return o; }));
	}

	// Each test starts the game as a new process would: the game's static fields get back their first values.
	static System.Collections.Generic.Dictionary<FieldInfo, object> statics;

	static void ResetStatics()
	{
		if (statics == null)
		{
			statics = new System.Collections.Generic.Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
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
		if (!ok) throw new Exception(what);
	}
}
