// Stand-in for the maker's ResourceManager: tagged run-time prefabs and the cache of file textures.
// A scene component holding the tagged prefabs that the game creates at run time (runtime panels,
// popups, effects; the start registers them with Register(tag, prefab)), and the textures loaded from
// files (TextureUtil.Load). numModel counts the tagged prefabs handed out since the last UnloadAll,
// numTexture the cached textures; UnloadAll lets both go (the prefabs stay registered and are
// handed out again on demand).
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
	public static ResourceManager instance;
	public static int numModel;
	public static int numTexture;

	static readonly Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
	static readonly HashSet<GameObject> _loaded = new HashSet<GameObject>();

	readonly Dictionary<string, List<GameObject>> _byTag = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>Adds a prefab under a tag (several prefabs may share a tag; they keep their
	/// order).</summary>
	public void Register(string tag, GameObject prefab)
	{
		List<GameObject> list;
		if (!_byTag.TryGetValue(tag, out list))
			_byTag[tag] = list = new List<GameObject>();
		list.Add(prefab);
	}

	/// <summary>The first prefab with the tag, or null.</summary>
	public GameObject FindResourceWithTag(string tag)
	{
		List<GameObject> list;
		if (!_byTag.TryGetValue(tag, out list) || list.Count == 0)
			return null;
		return Use(list[0]);
	}

	/// <summary>Every prefab with the tag, in order (empty if none).</summary>
	public Object[] FindResourcesWithTag(string tag)
	{
		List<GameObject> list;
		if (!_byTag.TryGetValue(tag, out list))
			return new Object[0];
		Object[] result = new Object[list.Count];
		for (int i = 0; i < list.Count; i++)
			result[i] = Use(list[i]);
		return result;
	}

	/// <summary>One prefab with the tag, picked at random, or null.</summary>
	public GameObject GetRandomResourceWithTag(string tag)
	{
		List<GameObject> list;
		if (!_byTag.TryGetValue(tag, out list) || list.Count == 0)
			return null;
		return Use(list[Random.Range(0, list.Count)]);
	}

	static GameObject Use(GameObject prefab)
	{
		if (_loaded.Add(prefab))
			numModel = _loaded.Count;
		return prefab;
	}

	public static bool TryGetTexture(string path, out Texture2D texture)
	{
		return _textures.TryGetValue(path, out texture);
	}

	/// <summary>Keeps a texture loaded from a file, replacing (and destroying) one of the same
	/// path.</summary>
	public static void AddTexture(string path, Texture2D texture)
	{
		UnloadTexture(path);
		_textures[path] = texture;
		numTexture = _textures.Count;
	}

	/// <summary>Drops the cached texture of that file, so the next load reads the file again.</summary>
	public static void UnloadTexture(string path)
	{
		Texture2D texture;
		if (path == null || !_textures.TryGetValue(path, out texture))
			return;
		_textures.Remove(path);
		numTexture = _textures.Count;
		Destroy(texture);
	}

	/// <summary>Lets every loaded texture and model go.</summary>
	public static void UnloadAll()
	{
		foreach (Texture2D texture in _textures.Values)
			Destroy(texture);
		_textures.Clear();
		_loaded.Clear();
		numModel = 0;
		numTexture = 0;
		Debug.Log("ResourceManager.UnloadALL Complete");
	}
}
