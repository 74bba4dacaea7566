/*
 * Steps through a dictionary of upgrade entries one popup at a time. MoveNext shows the
 * "Panel_Popup_ItemUpgrade" popup for the current entry and reports whether entries remain. The
 * popup receives ForceNext as its callback, and the provider advances only when that is called.
 * _oldIndex stops repeated MoveNext calls from reopening the popup for the same entry.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemUpgradeProvider : System.Collections.IEnumerator
{
	int						_curIndex;
	int						_oldIndex;
	int						_maxCount;
	Dictionary<string, int>.Enumerator			_storageEnumerator;
	
	public ItemUpgradeProvider( Dictionary<string, int> upgradeStorage )
	{
		_storageEnumerator = upgradeStorage.GetEnumerator();
		// This puts the dictionary enumerator on the first entry so Current is valid before any
		// MoveNext. The dictionary must not change while the provider is in use, or the enumerator
		// throws.
		_storageEnumerator.MoveNext();
		
		_curIndex = 0;
		_oldIndex = -1;
		_maxCount = upgradeStorage.Count;
	}
	
	public object Current {
        get {
			return _storageEnumerator.Current;
		}
    }

    public bool MoveNext()
	{
		ShowPopup();
		
		// With 2 entries this returns true until ForceNext has run twice and _curIndex reaches 2.
		return _curIndex < _maxCount;
	}
	
	void ShowPopup()
	{	
		if( _maxCount > 0 && _oldIndex != _curIndex && _curIndex < _maxCount ) 
		{
			KeyValuePair<string, int> current = _storageEnumerator.Current;
			
			UIPopupItemUpgrade popUp = GUIEventHandler.instance.GetRuntimePanel("Panel_Popup_ItemUpgrade") as UIPopupItemUpgrade;
			popUp.SetUpgradeStorage( ForceNext, current.Key, current.Value, _curIndex, _maxCount );
			GUIEventHandler.instance.BeginPopup(popUp);
			
			_oldIndex = _curIndex;		
		}	
	}
	
	public void ForceNext()
	{
		_curIndex++;
		_storageEnumerator.MoveNext();
	}
	
	public void Reset()
	{
		_curIndex = 0;
		_oldIndex = -1;
	}
}
