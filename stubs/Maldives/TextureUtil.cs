// Stand-in for the maker's TextureUtil: saves a texture as a PNG file and loads one back (cached).
using System.IO;
using UnityEngine;

public static class TextureUtil
{
	/// <summary>The file that holds the face picture being edited.</summary>
	public static string tempCacheFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "tempCache.png"); }
	}

	public static void Save(Texture2D texture, string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, texture.EncodeToPNG());
		ResourceManager.UnloadTexture(path);
	}

	/// <summary>The texture of that image file (from the cache when loaded before), or null when
	/// there is no such file.</summary>
	public static Texture2D Load(string filename)
	{
		Texture2D texture;
		if (ResourceManager.TryGetTexture(filename, out texture))
			return texture;
		if (!File.Exists(filename))
			return null;
		texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(filename));
		ResourceManager.AddTexture(filename, texture);
		return texture;
	}
}
