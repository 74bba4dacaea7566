// Stand-in for the Unity engine's Application (no rendering/physics/sound): platform, paths, level loading through Engine.RegisterScene, OpenURL and Quit as log lines.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static SystemLanguage systemLanguage { get { return Engine.Language; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return Engine.DataPath; } }

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; }
		}

		public static string loadedLevelName { get { return Engine.s_LoadedLevel; } }

		// The level is loaded at the end of the current frame (Engine.Frame).
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestLevel(levelName); }

		public static void OpenURL(string url) { Console.Out.WriteLine("[Application] OpenURL " + url); }

		public static void Quit()
		{
			Console.Out.WriteLine("[Application] Quit");
			Engine.SendToAll("OnApplicationQuit", null);
			if (Engine.OnQuit != null) Engine.OnQuit();
			else Environment.Exit(0);
		}
	}
}
