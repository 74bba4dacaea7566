/*
 * List item for gacha prizes: SetItemData looks up a shop item by id and attaches a copy of its
 * icon prefab under this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaPrizeListItem : UIListItem
{
	public int[] items;
	private GameObject[] itemsInstances;
	Dictionary<int, GameObject> itemInstances = new Dictionary<int, GameObject>();
	private void OnEnable()
	{
	}

	public void SetItemData(int itemId)
	{
        ShopItemInfo info = ShopData.instance.GetItemInfo(itemId);
		GameObject item = CommonAction.CreateGameObjectAndAttach(info.GetIconPrefab(), gameObject);
	}

	private void ItemInstance()
	{

	}
}
