// Stand-in for the EZ GUI-style UI kit's PrefabListItem: a prefab a UIScrollList turns into an item when it starts.
using UnityEngine;

[System.Serializable]
public class PrefabListItem
{
	public GameObject item;
}
