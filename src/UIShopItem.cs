/*
 * A shop list entry that reads its ShopItemInfo from the list item's data. On a tap it tries the
 * item on through ShopData, except for training items and boost entries, and records itself as the
 * selected shop item. RefreshItemIcon or RefreshIcon_Gacha picks an IconState from the item's
 * upgrade, lock, wearing and purchase flags, and UpdateIcon then swaps the attached state, new and
 * discount badges to match. The prefab behind each badge is remembered, so a badge is rebuilt only
 * when its prefab changes. RemoveIcon clears those records so the next refresh rebuilds
 * everything.
 */
using UnityEngine;

public class UIShopItem : UIListItem
{
	/// <summary>
	/// Each member's numeric value is used as an index into the shop icon table in UpdateIcon, so
	/// reordering members changes which badge is shown.
	/// </summary>
	public enum IconState
	{
		INVALID = 0,
		POSSESSING,
		WEARING,
		UNPURCHASED,
		LOCKED,
		GIFT,
		UPGRADE,
		MAX_UPGRADE,
		TOTAL_COUNT,
	}

	protected GameObject _gameObj;
	/// <summary>
	/// Stays INVALID until a refresh runs; RemoveIcon sets it back.
	/// </summary>
	protected IconState _state = IconState.INVALID;
	protected GameObject _icon;
	protected GameObject _cover;
	protected GameObject _discount;
	/// <summary>
	/// Prefab the current _icon was made from; UpdateIcon compares against it so the state badge is
	/// recreated only when the prefab differs.
	/// </summary>
	protected GameObject _iconState;
	/// <summary>
	/// Prefab the current _cover was made from, compared the same way for the new-item badge.
	/// </summary>
	protected GameObject _iconNew;
	public bool _isBoostitem = false;
	
	public virtual int itemID
	{
		get
		{
			// Uses an as cast, so data of any other type also gives -1.
			ShopItemInfo iteminfo = this.data as ShopItemInfo;
			if (null == iteminfo)
				return -1;
			return iteminfo.itemID;
		}
	}

	public ShopItemInfo itemInfo
	{
		get
		{
			return data != null ? (ShopItemInfo)data : null;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		_gameObj = this.gameObject;
	}

	public override void OnInput( POINTER_INFO ptr )
	{
		if( !controlIsEnabled )
			return;

		base.OnInput( ptr );

		if( ptr.evt != POINTER_INFO.INPUT_EVENT.TAP )
			return;

		// 매인 로비에서 아이템을 계속 선택할 때 Trial Wearing이 자꾸 호출됨.. 캐쉬를 구매하지 않았을 때 처리
		if( null != GUIEventHandler.instance && this == GUIEventHandler.instance.selectedShopItem )
			return;

		// Boost entries skip the try-on but still become the selected item below.
		if( !_isBoostitem )
		{
			ShopItemInfo iteminfo = itemInfo;
			if( itemInfo == null )
				return;

			switch( iteminfo.itemType )
			{
			case ShopItemInfo.ItemType.TRAINING:
			case ShopItemInfo.ItemType.TOTAL_COUNT:
				break;

			default:
				// In gacha mode TryOn gets false as its second argument; elsewhere the
				// one-argument overload is used.
				if( GameManager.instance.CheckGameMode( GameModeID.GACHA ) )
					ShopData.instance.TryOn( iteminfo, false );
				else
					ShopData.instance.TryOn( iteminfo );
				break;
			}	// switch( iteminfo.itemType )
		}	// if( !_isBoostitem )
		
		// Recorded after the try-on, so a second tap on the same entry returns early at the
		// selected-item check above.
		GUIEventHandler.instance.selectedShopItem = this;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}
	
	public virtual void RefreshItemIcon()
	{	
		// Upgrade badges take priority over all other flags, except for set items, which fall
		// through to the lock, wearing and purchase checks; e.g. UpgradeCount 3 of maxUpgradeCount
		// 3 gives MAX_UPGRADE, and 2 of 3 gives UPGRADE.
		if( itemInfo.UpgradeCount > 0 && itemInfo._itemType != ShopItemInfo.ItemType.SET )
		{
			if( itemInfo.UpgradeCount >= itemInfo.maxUpgradeCount )
				_state = IconState.MAX_UPGRADE;
			else
				_state = IconState.UPGRADE;
		}
		else if( itemInfo.locked ) _state = IconState.LOCKED;
		else if( itemInfo.wearing ) _state = IconState.WEARING;
		else if( !itemInfo.purchased ) _state = IconState.UNPURCHASED;
		else _state = IconState.POSSESSING;
		
		UpdateIcon();
	}

	public virtual void RefreshIcon_Gacha()
	{
		// The gacha variant shows only upgrade badges or POSSESSING and ignores lock, wearing and
		// purchase state.
		if( itemInfo.UpgradeCount > 0 && itemInfo._itemType != ShopItemInfo.ItemType.SET )
		{
			if( itemInfo.UpgradeCount >= itemInfo.maxUpgradeCount )
				_state = IconState.MAX_UPGRADE;
			else
				_state = IconState.UPGRADE;
		}
		else
			_state = IconState.POSSESSING;
		
		UpdateIcon();
	}
	
	public void UpdateIcon()
	{
		GameObject stateIcon = Constants.instance.shopItemIcon[ (int)_state ];
		GameObject newIcon = null;
		
		// The new badge appears only for items that saved data does not list as purchased and that
		// ShopData flags as new.
		if( !SaveData.IsItemPurchased( this.itemID ) && ShopData.instance.IsNewItem( this.itemInfo ) )
			newIcon = Constants.instance.shopItemIcon._new;

		// Comparing prefabs instead of states avoids destroying and recreating the same badge on
		// every refresh.
		if( _iconState != stateIcon )
		{
			CommonAction.SafeDestroy( _icon );
			if( null != stateIcon )
				_icon = CommonAction.CreateGameObjectAndAttach( stateIcon, _gameObj );

			_iconState = stateIcon;
		}

		if( _iconNew != newIcon )
		{
			CommonAction.SafeDestroy( _cover );
			if( null != newIcon )
				_cover = CommonAction.CreateGameObjectAndAttach( newIcon, _gameObj );

			_iconNew = newIcon;
		}

		// No discount badge when the rate is exactly zero or in gacha mode; otherwise the badge is
		// created once and its text is rewritten on every call.
		if( itemInfo.discountRate == 0.0f || GameManager.instance.CheckGameMode( GameModeID.GACHA ) )
		{
			CommonAction.SafeDestroy( _discount );
		}
		else if( Constants.instance.shopItemIcon.discount != null )
		{
			if( _discount == null )
				_discount = CommonAction.CreateGameObjectAndAttach( Constants.instance.shopItemIcon.discount, _gameObj );
		
			if( _discount != null )
			{
				string discountString = itemInfo.discountText;
				SpriteText[] texts = _discount.GetComponentsInChildren<SpriteText>();
				foreach( SpriteText t in texts )
					t.Text = discountString;
			}
		}
	}
	
	public void RemoveIcon()
	{
		CommonAction.SafeDestroy( _icon );
		_icon = null;
		// Clearing the recorded prefabs makes the next UpdateIcon recreate both badges even if the
		// state has not changed.
		_iconState = null;
		
		CommonAction.SafeDestroy( _cover );
		_cover = null;
		_iconNew = null;
		
		_state = IconState.INVALID;
	}
}
