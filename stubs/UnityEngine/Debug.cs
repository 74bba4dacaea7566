// Stand-in for the Unity engine's Debug (no rendering/physics/sound): log lines on standard output.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		/// <summary>
		/// The context object is ignored and only the message is printed; Unity uses it to link the
		/// log entry to that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Out.WriteLine("[Error] " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Out.WriteLine("[Exception] " + exception); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
