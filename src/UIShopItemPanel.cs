/*
 * A shop category panel that fills a scroll list with one entry per ShopItemInfo of its item type,
 * and keeps the stats, description and buy button in step with the selected entry. Awake wires
 * list selection to OnSelectShopItem and routes child buttons to this panel. Init then creates the
 * items, refreshes, and spawns the panel effect. Enabling resets the scroll, the selection and the
 * global selected item, and disabling strips entry badges and destroys the effect. Show switches
 * category by clearing and rebuilding the list, while Buy, Back and the success callbacks hand
 * work to GameManager, ShopData and GUIEventHandler and then refresh the affected parts.
 */
using UnityEngine;
using System;

public class UIShopItemPanel : UIPanel
{
	public ShopItemInfo.ItemType	_ItemType;
	public UIScrollList				_ListItems;
	public GameObject				_prefab;
	public GameObject				_SetItemEffect;
	public bool						_ShowItemIcon = true;
	protected GameObject			_effect;
	/// <summary>
	/// Guards CreateItems so the list is filled once per category; DeleteItems clears it.
	/// </summary>
	protected bool					_created = false;
	protected UIStatusUpdater		_status;
	protected UIShopItemDescUpdater	_desc;
	protected UITextUpdater[]		_texts;
	/// <summary>
	/// Info of the last entry handled by OnSelectShopItem, compared by reference to skip repeat
	/// selections.
	/// </summary>
	protected ShopItemInfo			_selectedItem = null;
	protected UIButton _btnBuy = null;
	
	protected bool dirty = false;
	protected override void Init()
	{
		base.Init();

		CreateItems();
		Refresh();
		ApplyEffectOnEnable();
	}

	protected virtual void Awake()
	{
		_status = GetComponentInChildren<UIStatusUpdater>();

		if( null != _status )
		{
			// Turns off the status updater's own refresh on enable, because Refresh here supplies
			// its values.
			_status.refreshOnEnable = false;
		}
		
		_texts = GetComponentsInChildren<UITextUpdater>();
		
		_desc = GetComponentInChildren<UIShopItemDescUpdater>();

		if( null != _ListItems )
		{
			_ListItems.scriptWithMethodToInvoke = this;
			_ListItems.methodToInvokeOnSelect = "OnSelectShopItem";
		}

		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		
		// Every child button that names a method is retargeted to this panel, and the first whose
		// name contains "Buy" becomes the buy button.
		foreach( UIButton button in buttons )
		{
			if( !string.IsNullOrEmpty( button.methodToInvoke ) )
				button.scriptWithMethodToInvoke	= this;
			
			if( null == _btnBuy && button.name.Contains( "Buy" ) )
				_btnBuy = button;
		}
	}
	
	public void Show( ShopItemInfo.ItemType type, GameObject prefab )
	{
		// Only a different type clears and rebuilds the list; for the same type the prefab
		// argument is ignored and the panel is just brought in.
		if( type != _ItemType )
		{
			DeleteItems();
			_ItemType = type;
			_prefab = prefab;
			CreateItems();
		}
		
		UIPanelManager.instance.BringIn( this );
	}
	
	protected virtual void ApplyEffectOnEnable()
	{
		// Creates at most one effect instance; OnDisable destroys it, so the next enable makes a
		// new one.
		if( null != _prefab && null == _effect )
			_effect = CommonAction.CreateGameObject( _prefab );
	}

	protected virtual void OnEnable()
	{
		// Does nothing until m_started is set; the first refresh and effect come from Init.
		if( !m_started ) return;

		ApplyEffectOnEnable();

		if( null != GUIEventHandler.instance )
			GUIEventHandler.instance.selectedShopItem = null;

		// Scrolls to the top and clears the selection, so Refresh below finds no selected entry
		// and blanks the description.
		_ListItems.ScrollListTo( 0 );
		_ListItems.SetSelectedItem( -1 );
		Refresh();
	}
	
	protected virtual void OnDisable()
	{
		if( !m_started )
			return;

		// Only the gloves category restores the player on exit; other types pass through the
		// switch untouched.
		switch( _ItemType )
		{
		case ShopItemInfo.ItemType.GLOVES:
			GameManager.instance.player.ResetReservedActions();
			GameManager.instance.player.maxActionCount = 1;
			GameManager.instance.player.Relax( true );
			break;
		}

		RemoveItemIcons();
		CommonAction.SafeDestroy( _effect );
		_selectedItem = null;
	}
	
	public virtual void Refresh()
	{
		if( null != _status )
		{
			{
				// before is combined with the level status through Add, then cloned into effect,
				// so worn-item effects are applied to the copy and before stays as level plus
				// upgrades.
				StatUpgradeInfo current = SaveData.GetLevelStatus();
				StatUpgradeInfo before = SaveData.GetUpgrade();
				before.Add( current );
				StatUpgradeInfo effect = before.Clone();
				
				// 스텟 추가 포인트만 갱신할 때 뭔가 이상하게 나옴..
				int[] wearings = null;
				switch( _ItemType )
				{
				case ShopItemInfo.ItemType.TRAINING: wearings = SaveData.GetWearingItems(); break;
				default : wearings = ShopData.instance.currentWearings; break;
				}

				if( wearings != null )
					ShopData.ApplyItemEffect( effect, wearings );
				
				_status.Reset();
				_status.Refresh( current, before, effect );
			}
		}
		
		// A null selection gives a null item, and the description is then reset.
		UIShopItem curItem = (UIShopItem)_ListItems.SelectedItem;
		UpdateItemProperty( null != curItem ? curItem.itemInfo : null );
		UpdateBuyBtn();
		
		if( _ShowItemIcon )
			RefreshItemIcons();
	}
	
	protected virtual void CreateItems()
	{
		if( _created ) return;
		
		ShopData data = ShopData.instance;
		if( null == data ) return;
		
		System.Collections.Generic.List< ShopItemInfo > items = data.GetItemsByType( _ItemType );
		if( null == items ) return;
		
		foreach( ShopItemInfo item in items )
		{
			// Items with no icon prefab, or whose list entry cannot be created, are skipped, so
			// the list can hold fewer entries than the item list.
			GameObject prefab = item.GetIconPrefab();
			if( null == prefab ) continue;
			
			UIListItem obj = _ListItems.CreateItem( prefab );
			if( null == obj ) continue;
			
			obj.data = item;
		}
			
		// Set even when nothing was added, so an empty category is not rebuilt until DeleteItems
		// runs.
		_created = true;
	}
	
	private void DeleteItems()
	{
		_selectedItem = null;
		_ListItems.ClearList( true );
		_created = false;
	}
	
	public virtual void RefreshItemIcons()
	{
		for( int i = 0 ; i < _ListItems.Count ; ++i )
		{
			UIListItem item = _ListItems.GetItem( i );
			
			if( null != item )
				item.Invoke( "RefreshItemIcon", 0.0f );
		}
	}
	
	public void RemoveItemIcons()
	{
		for( int i = 0 ; i < _ListItems.Count ; ++i )
		{
			UIListItem item = _ListItems.GetItem( i );
			
			if( null != item )
				item.Invoke( "RemoveIcon", 0.0f );
		}
	}

	private void SetButtonString( UIButton btn, StringTable.StringId id )
	{
		SpriteTextHelper str = btn.GetComponentInChildren<SpriteTextHelper>();
		str.setText( StringTable.instance.GetItem(id) );
	}

	protected virtual void UpdateBuyBtn()
	{
		bool show = false;
		
		UIShopItem item = (UIShopItem)_ListItems.SelectedItem;
		if( null != item )
		{
			ShopItemInfo itemInfo = item.itemInfo;
			
			// Training entries show the button whenever purchasable; other types show a Buy label
			// until purchased, then an upgrade label that is shown only if the item can be
			// upgraded.
			switch( _ItemType )
			{
			case ShopItemInfo.ItemType.TRAINING:
				show = itemInfo.purchasable;
				break;
				
			default:
				if( !itemInfo.purchased )
				{
					show = itemInfo.purchasable;
					SetButtonString( _btnBuy, StringTable.StringId.Menu_Button_Buy );
				}
				else
				{
					show = itemInfo.isUpgradable;
					SetButtonString( _btnBuy, StringTable.StringId.Common_UpgradeName );
				}
				break;
			}
		}
		
		// With no selection, show stays false and the button is hidden.
		HideButton( _btnBuy, show );
	}
	
	protected void HideButton( UIButton button, bool show )
	{
		if( null == button )
			return;

		// Hides by disabling input and scaling to zero, rather than deactivating the object.
		button.controlIsEnabled = show;
		button.transform.localScale = show ? Vector3.one : Vector3.zero;
	}
	
	public virtual void UpdateItemProperty( ShopItemInfo itemInfo )
	{
		if( null == _desc )
			return;
		
		{
			_desc.Refresh( itemInfo );
		}
	}
	
	public virtual void Buy()
	{
		UIShopItem item = _ListItems.SelectedItem as UIShopItem;
		if( null == item || item.itemInfo == null ) return;

		// Set and ordinary items follow the same flow: buy when not purchased, otherwise ask in a
		// yes/no box whose yes handler is OnEnterGachaShop.
		switch( item.itemInfo.itemType )
		{
		case ShopItemInfo.ItemType.TRAINING:
			GameManager.instance.Train( item.itemInfo );
			break;

		case ShopItemInfo.ItemType.SET:
			// Direct cast, so every SET-type entry must be a SetItemInfo.
			SetItemInfo setItemInfo = (SetItemInfo)item.itemInfo;
			if( !setItemInfo.purchased )
			{
				GameManager.instance.BuyItem( item.itemInfo as SetItemInfo, false );
			}
			else if( setItemInfo.isUpgradable )
			{
				string message = StringTable.instance.GetItem( StringTable.StringId.Menu_Ui_Upgrade_Notice );
				UIMessageBox.instance.Begin( GUIEventHandler.instance.OnEnterGachaShop, GUIEventHandler.instance.EndPopup, string.Empty, message, UIMessageBox.MessageType.YESNO  );
			}
			break;

		default:
			if( !item.itemInfo.purchased )
			{
				GameManager.instance.BuyItem( item.itemInfo );
			}
			else if( item.itemInfo.isUpgradable )
			{
				string message = StringTable.instance.GetItem( StringTable.StringId.Menu_Ui_Upgrade_Notice );
				UIMessageBox.instance.Begin( GUIEventHandler.instance.OnEnterGachaShop, GUIEventHandler.instance.EndPopup, string.Empty, message, UIMessageBox.MessageType.YESNO  );
			}
			break;
		}
	}
	
	public virtual void Back()
	{
		// 상점 아이템을 구매하지 않고 돌아갈 때 데이타 refresh! 이미 구매된 아이템은 버린다!
		if( GameManager.instance.CheckGameMode( GameModeID.REGISTER ) == false )
		{
			ShopData.instance.OnCheckItems(_ItemType);
		}

		// The current mode gets OnBack only when it is a ShopMode.
		ShopMode mode = GameManager.instance.curGameMode as ShopMode;
		if( null != mode )
			mode.OnBack();
		
		GUIEventHandler.instance.BringInShopPanel();
	}
	
	private void OnShortcutSetItem()
	{
		if( null == _ListItems.SelectedItem )
			return;
		
		ShopItemInfo item = _ListItems.SelectedItem.data as ShopItemInfo;

		if( item == null )
			return;

		// 세트 종류가 아니면 보여줄 필요가 없다.
		SetItemInfo setItem = ShopData.instance.GetSetItemInfo( item.itemID );
		// Returns when the selected item belongs to no set.
		if( setItem == null )
			return;
		
		// The set effect replaces the current effect, and Show then rebuilds the list as the SET
		// category.
		CommonAction.SafeDestroy( _effect );
		_effect = CommonAction.CreateGameObject( _SetItemEffect );
		
		Show( ShopItemInfo.ItemType.SET, _SetItemEffect );
		
		for( int i = 0 ; i < _ListItems.Count ; ++i )
		{
			UIListItem listItem = _ListItems.GetItem( i );
			
			// Reference comparison, so only the very SetItemInfo instance that ShopData returned
			// matches.
			if( (object)setItem == (object)listItem.data )
			{
				_ListItems.SetSelectedItem( i );
				
				// 세트 아이템 개수를 알아내서..
				float percentage = Mathf.Clamp01( i / (float)Mathf.Max( 1,_ListItems.Count - 1 ) ); 
				_ListItems.ScrollListTo( percentage );
				
				ShopData.instance.TryOn( listItem.data as SetItemInfo );
				OnSelectShopItem();
				break;
			}
		}
	}
	
	private void OnBuyPartSetItemOK()
	{
		UIShopItem item = _ListItems.SelectedItem as UIShopItem;
		if( null == item || item.itemInfo == null ) return;

		switch( item.itemInfo.itemType )
		{
		case ShopItemInfo.ItemType.TRAINING:
			break;

		case ShopItemInfo.ItemType.SET:
			break;

		default:
			// Buys with true as the second argument; training and set entries are ignored.
			GameManager.instance.BuyItem( item.itemInfo, true );
			break;
		}
	}
	
	public virtual void OnSelectShopItem()
	{
		UIShopItem item = (UIShopItem)_ListItems.SelectedItem;
		ShopItemInfo itemInfo = item.itemInfo;

		// A repeat selection of the same info is skipped by reference, so badges and stats are not
		// recomputed.
		if( itemInfo == null || (object)_selectedItem == (object)itemInfo )
			return;
			
		if( _ShowItemIcon )	RefreshItemIcons();
		UpdateItemProperty( itemInfo );
		UpdateBuyBtn();
		
		if( _ItemType == ShopItemInfo.ItemType.TRAINING )
		{
		}
		else if( null != _status )
		{
			StatUpgradeInfo current = null, effect = null;
			
			// GetItemEffect fills current and effect by ref; only effect is passed on to the
			// status updater.
			ShopData.instance.GetItemEffect( _ItemType, ref current, ref effect );
			_status.Refresh( null, null, effect );
		}
		
		_selectedItem = itemInfo;
	}

	public void OnTrainingSuccess()
	{
		// SendMessage reaches any method of that name on the receiving GameObject's components.
		if( null != _status )
			_status.SendMessage( "OnTrainingSuccess" );

		foreach( UITextUpdater text in _texts )
			text.SendMessage( "OnTrainingSuccess" );
		
		// The description is refreshed only when an item was selected through OnSelectShopItem.
		if( _selectedItem != null )
			UpdateItemProperty( _selectedItem );
		
		UpdateBuyBtn();
	}
	
	public virtual void OnPurchaseSuccess()
	{
		if( _ShowItemIcon )	RefreshItemIcons();

		foreach( UITextUpdater text in _texts )
			text.SendMessage( "OnPurchaseSuccess" );
		
		UpdateBuyBtn();
	}

	public void OnLevelChanged()
	{
		// Unlike OnSelectShopItem and OnPurchaseSuccess, this refreshes badges regardless of
		// _ShowItemIcon.
		RefreshItemIcons();
	}

	public void OnPopupCashCoins()
	{
		GUIEventHandler.instance.PopupBuyCash();
	}

	public void OnPopupGoldCoins()
	{
		GUIEventHandler.instance.PopupBuyCoins();
	}

	public void GotoMainMenu()
	{
		GUIEventHandler.instance.GotoMainMenu();
	}
}
