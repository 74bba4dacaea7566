using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed area that holds list items created from prefabs, with the selection API of
/// UIScrollList. Tapping an item selects it and invokes methodToInvokeOnSelect.
/// </summary>
public class UIAreaList : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect;

	protected List<UIListItem> _items = new List<UIListItem>();
	protected UIListItem _selected = null;

	public int Count { get { return _items.Count; } }

	public UIListItem SelectedItem { get { return _selected; } }

	public UIListItem GetItem(int i)
	{
		if(i < 0 || i >= _items.Count)
			return null;
		return _items[i];
	}

	/// <summary>
	/// Clones the prefab under this list; a prefab without a UIListItem gets one.
	/// </summary>
	public UIListItem CreateItem(GameObject go)
	{
		if(null == go)
			return null;

		GameObject obj = (GameObject)Instantiate(go);
		obj.transform.parent = transform;

		UIListItem item = obj.GetComponent<UIListItem>();
		if(null == item)
			item = obj.AddComponent<UIListItem>();

		item.Index = _items.Count;
		item.inputDelegate += delegate(ref POINTER_INFO ptr) {
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
				OnItemTapped(item);
		};
		_items.Add(item);
		return item;
	}

	public void SetSelectedItem(int selectedIndex)
	{
		_selected = GetItem(selectedIndex);
		foreach(UIListItem item in _items)
			item.selected = (item == _selected);
	}

	/// <summary>
	/// Removes every item; destroy also destroys their objects.
	/// </summary>
	public void ClearList(bool destroy)
	{
		if(destroy)
		{
			foreach(UIListItem item in _items)
			{
				if(null != item)
					Destroy(item.gameObject);
			}
		}
		_items.Clear();
		_selected = null;
	}

	protected void OnItemTapped(UIListItem item)
	{
		if(!item.controlIsEnabled)
			return;

		SetSelectedItem(_items.IndexOf(item));

		if(null != scriptWithMethodToInvoke && !string.IsNullOrEmpty(methodToInvokeOnSelect))
			scriptWithMethodToInvoke.Invoke(methodToInvokeOnSelect, 0);
	}
}
