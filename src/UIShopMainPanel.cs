/*
 * The shop main menu panel spawns its effect object once per enable and destroys it on disable. On
 * enable it also asks ShopData to refresh categories, retrying through a zero-delay Invoke until
 * ShopData.instance exists.
 */
using UnityEngine;

public class UIShopMainPanel : UIPanel
{
	public GameObject _prefab;
	
	protected GameObject _effect;
	protected bool _started = false;
	protected ShowHideNewIcon[] _iconNews;

	public void OnEnable()
	{
		if( null != _prefab && null == _effect )
			_effect = CommonAction.CreateGameObject( _prefab );
		
		DataRefresh();
	}
	
	void DataRefresh()
	{
		ShopData data = ShopData.instance;
		if ( data != null)
		{
			data.CategoryRefresh();
		}
		else
		{
			Invoke("DataRefresh", 0.0f);
		}
	}

	void OnDisable()
	{
		CommonAction.SafeDestroy( _effect );
	}

	void Awake()
	{
		_iconNews = GetComponentsInChildren<ShowHideNewIcon>();
	}

	void OnPurchaseLevelUpSuccess()
	{
		// New-item icons are refreshed only when ShopData reports new items.
		if( ShopData.instance.numNewItems == 0 ) return;
		
		foreach( ShowHideNewIcon icon in _iconNews )
			icon.Refresh();
	}

	void OnBack()
	{
		GUIEventHandler.instance.OnShopItemBack();
	}
}
