/*
 * Shows the result of an item upgrade in one of two layouts. SetMaxUpgrade hides the arrow and the
 * before sprite and shows only the item at its maximum. SetUpgradeStorage shows before and after
 * icons with their effect texts, the remaining upgrade count, and stores the OK callback. Both
 * build the item's shop info from its key and attach icon image prefabs under the grade sprites.
 * OnOK destroys those instances, ends the popup and then calls the stored callback. SetMaxUpgrade
 * does not set onOK, so OnOK after it calls whatever callback was stored earlier, if any.
 */
using UnityEngine;
using System;

public class UIPopupItemUpgrade : UIPanel
{
	public SpriteTextHelper	_titleText;
	public SpriteTextHelper	_upgradeText;
	public SpriteTextHelper	_upgradeInfo;
	
	public SpriteTextHelper	_itemBeforeEffect;
	public SpriteTextHelper	_itemAfterEffect;
	
	public PackedSprite		_itemBefore;
	public PackedSprite		_itemAfter;
	
	public GameObject	_sp_arrow;
	
	protected GameObject _afterInstance;
	protected GameObject _beforeInstance;
	
	private System.Action onOK;

	/// <summary>
	/// curIndex is zero-based, so the title gets curIndex+1. With the before sprite hidden, the
	/// after sprite alone is placed at local (-40, 0, 180).
	/// </summary>
	public void SetMaxUpgrade( string item_key ,int curIndex, int maxCount )
	{
		CommonAction.Show(_sp_arrow.transform, false);
		string titleString 	= StringTable.instance.GetItem( StringTable.StringId.Text_Popup_Upgrade_Title );
		_titleText.setText( string.Format( titleString, curIndex+1, maxCount ) );
		
		_upgradeText.setText( string.Empty );

		UIPanelGachaShop.ItemIndicator item 	= new UIPanelGachaShop.ItemIndicator( item_key );
		ShopItemInfo itemInfo   				= UIPanelGachaShop.IndicatorToInfo( item );
			
		string descString	 	= StringTable.instance.GetItem( StringTable.StringId.Text_Popup_Upgrade_Max );
		_upgradeInfo.setText ( string.Format( descString, itemInfo.displayName ) );
		
		CommonAction.Show(_itemBefore.transform , false);
		_itemAfter.transform.localPosition = new Vector3(-40f, 0f, 180f);
		SetItemGrade(item._type, _itemAfter);
		_afterInstance 	= CommonAction.CreateGameObjectAndAttach(itemInfo.GetIconImagePrefab(), _itemAfter.gameObject);
		
		// Effect entries separated by ", " are put on separate lines. For example, "Speed +1,
		// Power +2" becomes two lines.
		string itemAfterString = itemInfo.GetItemEffectString().Replace( ", " , "\n" );
		_itemAfterEffect.setText ( itemAfterString );
	}

	/// <summary>
	/// The description is formatted with the item's display name and upgradeCount. The before
	/// effect is computed from upgradeCount and the after effect from the item's current state.
	/// </summary>
	public void SetUpgradeStorage( System.Action okCallBack,string item_key ,int upgradeCount, int curIndex, int maxCount )
	{
		string titleString 	= StringTable.instance.GetItem( StringTable.StringId.Text_Popup_Upgrade_Title );
		string descString 	= StringTable.instance.GetItem( StringTable.StringId.Text_Popup_Upgrade_Desc );
		
		_titleText.setText( string.Format( titleString, curIndex+1, maxCount ) );
		UIPanelGachaShop.ItemIndicator item 	= new UIPanelGachaShop.ItemIndicator( item_key );
		ShopItemInfo itemInfo   				= UIPanelGachaShop.IndicatorToInfo( item );
		_upgradeText.setText( string.Format( descString, itemInfo.displayName, upgradeCount ) );
		
		
		string infoString = string.Empty;
		// At the maximum, the max text is shown. Otherwise the remaining count is maxUpgradeCount
		// - UpgradeCount; for example, a maximum of 5 with 3 done shows 2.
		if (itemInfo.maxUpgradeCount == itemInfo.UpgradeCount)
		{
			string maxString = StringTable.instance.GetItem( StringTable.StringId.Text_Popup_Upgrade_Max);
			infoString = string.Format(maxString, itemInfo.displayName);
		}
		else
		{
			string infoDescString	 	= StringTable.instance.GetItem( StringTable.StringId.Text_Popup_Upgrade_Info );
			infoString = string.Format( infoDescString, itemInfo.displayName, itemInfo.maxUpgradeCount - itemInfo.UpgradeCount );
		}
		
		_upgradeInfo.setText ( infoString );
			
		SetItemGrade(item._type, _itemAfter);
		SetItemGrade(item._type, _itemBefore);
		
		_afterInstance 	= CommonAction.CreateGameObjectAndAttach(itemInfo.GetIconImagePrefab(), _itemAfter.gameObject);
		_beforeInstance = CommonAction.CreateGameObjectAndAttach(itemInfo.GetIconImagePrefab(), _itemBefore.gameObject);
			
		string itemBeforeString = itemInfo.GetItemUpgradeBeforeString( upgradeCount ).Replace( ", " , "\n" );
		string itemAfterString = itemInfo.GetItemEffectString().Replace( ", " , "\n" );
		
		_itemBeforeEffect.setText ( itemBeforeString );
		_itemAfterEffect.setText ( itemAfterString );

		onOK = okCallBack;		
	}
	
	protected void OnOK ()
	{

		CommonAction.SafeDestroy(_afterInstance);
		CommonAction.SafeDestroy(_beforeInstance);
		GUIEventHandler.instance.EndPopup();
				
		if(onOK != null) onOK();
	}
	
	/// <summary>
	/// Picks the grade frame: 0 for SET, 1 for NORMAL, 2 for either boost. Any other type leaves
	/// the sprite's animation as it was.
	/// </summary>
	private void SetItemGrade(UIPanelGachaShop.ItemIndicator.ItemType grade, PackedSprite _itemSpr)
	{
		switch (grade)
		{
		case UIPanelGachaShop.ItemIndicator.ItemType.SET :
			_itemSpr.PlayAnim(0);
			break;
			
		case UIPanelGachaShop.ItemIndicator.ItemType.NORMAL :
			_itemSpr.PlayAnim(1);
			break;
			
		case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_XP :
		case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_GOLD:
			_itemSpr.PlayAnim(2);
			break;				
		}
	}
}
