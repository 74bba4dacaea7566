// Stand-in for the maker's GarbageCollector: a scene component that frees unused assets and memory.
using UnityEngine;

public class GarbageCollector : MonoBehaviour
{
	public static GarbageCollector instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void Collect()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
