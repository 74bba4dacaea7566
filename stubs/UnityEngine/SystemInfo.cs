// Stand-in for the Unity engine's SystemInfo, iPhoneSettings, iPhoneUtils and LayerMask (no rendering/physics/sound): plain device values.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string deviceModel { get { return Engine.Platform == RuntimePlatform.IPhonePlayer ? "iPhone3,1" : "Stand-in Android Phone"; } }
		public static string operatingSystem { get { return Engine.Platform == RuntimePlatform.IPhonePlayer ? "iPhone OS 6.1" : "Android OS 4.2.2 / API-17"; } }
	}

	public sealed class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return Engine.Platform == RuntimePlatform.IPhonePlayer ? iPhoneGeneration.iPhone4 : iPhoneGeneration.Unknown; } }
	}

	public sealed class iPhoneUtils
	{
		public static void Vibrate() { }
	}

	public struct LayerMask
	{
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };

		// the built-in layers; any other name is taken as a user layer of the project (8 and up)
		public static int NameToLayer(string layerName)
		{
			int i = s_Layers.IndexOf(layerName);
			if (i >= 0 || string.IsNullOrEmpty(layerName)) return i;
			if (s_Layers.Count >= 32) return -1;
			s_Layers.Add(layerName);
			return s_Layers.Count - 1;
		}
	}
}
