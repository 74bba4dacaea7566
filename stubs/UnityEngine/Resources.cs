// Stand-in for the Unity engine's Resources (no rendering/physics/sound): loads from <Engine.DataPath>/Resources/ (text files as TextAsset); missing art and undescribed prefabs are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// Engine.Assets first; then a text file Resources/<path>.<txt|xml|json|bytes...> as a TextAsset; then, for
		// GameObject (or no type), a blank prefab template (Engine.Prefab); for art types, a blank placeholder.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			if (Engine.Assets.TryGetValue(path, out Object asset) && asset && type.IsInstanceOfType(asset)) return asset;
			string key = path + "|" + type.FullName;
			if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
			Object result = null;
			string file = FindTextFile(path);
			string name = Path.GetFileName(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) result = new TextAsset(File.ReadAllBytes(file)) { name = name };
			else if (type == typeof(Object) || type == typeof(GameObject)) result = Engine.Prefab(name);
			else if (type == typeof(Texture) || type == typeof(Texture2D)) result = new Texture2D(2, 2) { name = name };
			else if (type == typeof(AudioClip)) result = new AudioClip { name = name };
			else if (type == typeof(AnimationClip)) result = new AnimationClip { name = name };
			else if (type == typeof(Material)) result = new Material { name = name };
			if (result != null) s_Cache[key] = result;
			return result;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static void UnloadUnusedAssets() { }

		static string FindTextFile(string path)
		{
			string dir = Path.Combine(Engine.DataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			foreach (string f in Directory.GetFiles(dir))
			{
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && Array.IndexOf(s_TextExtensions, ext) >= 0) return f;
			}
			return null;
		}
	}
}
