/*
 * Shows a popup announcing one gacha prize. SetPrize resolves the prize's shop info, attaches an
 * icon object under _itemParent, chooses the texts and grade sprite frame by item type, and stores
 * a callback. OnOK later destroys that icon, ends the popup and only then invokes the callback.
 * SetPrize has to run before the OK button is pressed, or there is no icon to remove and no
 * callback to run.
 */
using UnityEngine;
using System;


public class UIPopupGachaPrize  : UIPanel
{
	public SpriteTextHelper		_titleText;
	public SpriteTextHelper		_prizeText;
	public SpriteText		_amountText;
	
	public SpriteTextHelper		_itemInfoText;
	
	public GameObject	_itemParent;	
	
	public PackedSprite _itemGradeIcon;
	protected System.Action _okFunc;
	protected GameObject _iconInstance;
	


	/// <summary>
	/// currentCount is zero-based because the title receives currentCount+1. For example,
	/// currentCount 0 with maxCount 3 formats as 1 and 3.
	/// </summary>
	public void SetPrize (System.Action okFunc, UIPanelGachaShop.ItemIndicator item, int currentCount, int maxCount)
	{
		ShopItemInfo itemInfo = UIPanelGachaShop.IndicatorToInfo( item );
	
		// STAR and GOLD get no prefab icon here because their switch cases attach constant icons
		// instead. Every other type uses the "IconImage" child of the item's icon prefab.
		if ( item._type == UIPanelGachaShop.ItemIndicator.ItemType.STAR ||
			 item._type == UIPanelGachaShop.ItemIndicator.ItemType.GOLD)
		{}
		else
		{
			_iconInstance	= CommonAction.CreateGameObjectAndAttach(itemInfo.GetIconPrefab().transform.FindChild("IconImage").gameObject, _itemParent);
		}
		
		string titleString 			= StringTable.instance.GetItem( StringTable.StringId.Text_Popup_GachaPrize_Title );
		string prizeString 			= StringTable.instance.GetItem( StringTable.StringId.Text_Popup_GachaPrize_Congratulation );
		string itemInfoString	= string.Empty;
		string boostGoldString	= StringTable.instance.GetItem( StringTable.StringId.Item_BoostTypeName_COIN );		
		string boostXpString	= StringTable.instance.GetItem( StringTable.StringId.Item_BoostTypeName_XP );
		string worldSeriesPrizeItemDesc = StringTable.instance.GetItem(StringTable.StringId.WorldSeries_PrizeDesc);
		
		titleString 			= String.Format( titleString, currentCount+1, maxCount );
	
		// Grade sprite frame is 0 for SET, 1 for NORMAL and 2 for boosts, gold and star. A type
		// not listed leaves _amountText unchanged and the info text empty.
		switch ( item._type )
		{
			case UIPanelGachaShop.ItemIndicator.ItemType.SET :
				_amountText.Text = string.Empty;
				itemInfoString	=	itemInfo.displayName;
				_itemGradeIcon.PlayAnim(0);
				break;
				
			case UIPanelGachaShop.ItemIndicator.ItemType.NORMAL :
				_amountText.Text = string.Empty;
				itemInfoString	=	itemInfo.displayName;
				_itemGradeIcon.PlayAnim(1);
				break;
				
			case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_GOLD:
				itemInfoString	=	boostGoldString;
				_amountText.Text = itemInfo.descText;
				_itemGradeIcon.PlayAnim(2);
				break;

			case UIPanelGachaShop.ItemIndicator.ItemType.BOOST_XP:
				itemInfoString	=	boostXpString;
				_amountText.Text = itemInfo.descText;
				_itemGradeIcon.PlayAnim(2);
				break;

			case UIPanelGachaShop.ItemIndicator.ItemType.GOLD :
				Debug.Log("Popup");
				_iconInstance   = CommonAction.CreateGameObjectAndAttach(Constants.instance.GoldIcon, _itemParent);
				itemInfoString	=string.Format(worldSeriesPrizeItemDesc,item._itemId);
				_amountText.Text = string.Empty;
				_itemGradeIcon.PlayAnim(2);
				
				break;

			case UIPanelGachaShop.ItemIndicator.ItemType.STAR :
				_iconInstance   = CommonAction.CreateGameObjectAndAttach(Constants.instance.StarIcon, _itemParent);
				itemInfoString	= string.Format(StringTable.instance.GetItem( StringTable.StringId.UIText_EventLeague_Get_CASH ),item._itemId);
				_amountText.Text = string.Empty;
				_itemGradeIcon.PlayAnim(2);
				
				break;

		}		

		_titleText.setText( titleString );
		_prizeText.setText( prizeString );
		_itemInfoText.setText( itemInfoString );
		
		_okFunc	= okFunc;
	}

	protected void OnOK ()
	{
		// Removes the icon attached in SetPrize so it does not stay under _itemParent. The
		// callback runs last, after the popup has ended.
		CommonAction.SafeDestroy(_iconInstance);
		GUIEventHandler.instance.EndPopup();
		
		if(_okFunc != null) _okFunc();
	}
}
