// Stand-in for the EZ GUI-style UI kit's UIScrollList: holds its items (children made from prefabs) and the selection;
// scrolling only keeps the position, nothing is laid out or drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	// Made into items, in this order, when the list starts.
	public List<PrefabListItem> prefabItems = new List<PrefabListItem>();

	// Invoked (next frame, as the kit does) when an item is tapped.
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect = "";

	protected List<UIListItem> items = new List<UIListItem>();
	protected UIListItem selectedItem;
	protected float scrollPos;

	public int Count
	{
		get { return items.Count; }
	}

	public UIListItem SelectedItem
	{
		get { return selectedItem; }
	}

	void Start()
	{
		foreach (PrefabListItem p in prefabItems)
		{
			if (null != p)
				CreateItem(p.item);
		}
	}

	// Clones the prefab under the list and appends it; a prefab without a UIListItem gets one.
	public UIListItem CreateItem(GameObject prefab)
	{
		if (null == prefab)
			return null;

		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;

		UIListItem item = go.GetComponent<UIListItem>();
		if (null == item)
			item = go.AddComponent<UIListItem>();

		item.Index = items.Count;
		item.list = this;
		items.Add(item);
		return item;
	}

	public UIListItem GetItem(int i)
	{
		if (i < 0 || i >= items.Count)
			return null;
		return items[i];
	}

	// Empties the list; with destroy the items' GameObjects are destroyed too.
	public void ClearList(bool destroy)
	{
		foreach (UIListItem item in items)
		{
			if (null == item)
				continue;
			item.list = null;
			if (destroy)
				Destroy(item.gameObject);
		}
		items.Clear();
		selectedItem = null;
	}

	// 0 is the top, 1 the bottom.
	public void ScrollListTo(float pos)
	{
		scrollPos = Mathf.Clamp01(pos);
	}

	// -1 (or any index outside the list) clears the selection.
	public void SetSelectedItem(int index)
	{
		selectedItem = GetItem(index);
		foreach (UIListItem item in items)
		{
			if (null != item)
				item.selected = (item == selectedItem);
		}
	}

	internal void DidSelect(UIListItem item)
	{
		SetSelectedItem(items.IndexOf(item));

		if (null != scriptWithMethodToInvoke && !string.IsNullOrEmpty(methodToInvokeOnSelect))
			scriptWithMethodToInvoke.Invoke(methodToInvokeOnSelect, 0f);
	}
}
