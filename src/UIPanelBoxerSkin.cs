/*
 * Shop-style panel for registering a new boxer. It shows the enemy's stat upgrades and uses its
 * description to show the association's registration fee. Register and Back are forwarded to
 * GUIEventHandler.
 */
using UnityEngine;

public class UIPanelBoxerSkin : UIShopItemPanel
{
	
	protected override void Init()
	{
		base.Init();
		
		CreateItems();
	}
	
	public override void Refresh()
	{
		if (null != _status)
		{
			// The same upgrade info is passed as all three arguments.
			StatUpgradeInfo st = GameManager.instance.enemy.upgrades;
			_status.Reset();
			_status.Refresh(st, st, st);
		}		
		
		if (_ShowItemIcon)
		{
			RefreshItemIcons();
		}
		
		UIShopItem selItem = (UIShopItem)_ListItems.SelectedItem;
		// A missing or destroyed selection converts to false through Unity's object check, so null
		// is passed.
		UpdateItemProperty(selItem? selItem.itemInfo : null);
	}
	
	public override void OnSelectShopItem()
	{
		UIShopItem selItem = (UIShopItem)_ListItems.SelectedItem;
		UpdateItemProperty(selItem? selItem.itemInfo : null);
	}
	
	public override void	UpdateItemProperty(ShopItemInfo itemInfo)
	{	
		// The itemInfo argument is not read; the description always shows the registration fee.
		if (null == _desc) return;
		
		
		string feeDesc = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_NewBoxer_Fee);
		int fee = GameManager.theAssociation.registrationFee;
		// A zero fee shows the free text instead of the number.
		if (0 == fee)
		{
			string free = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_NewBoxer_ForFree);
			_desc.Refresh(feeDesc, free, false, false, string.Empty);
		}
		else
		{
			_desc.Refresh(feeDesc, fee.ToString(), true, true, string.Empty);
		}
	}	
		
	void OnRegister()
	{
		GUIEventHandler.instance.OnRegisterBoxer();
	}
	
	void OnBack()
	{
		GUIEventHandler.instance.BringInBoxerNamePanel();
	}	
}
