/// <summary>
/// Shop panel for registering a new boxer. Refresh passes the enemy's upgrades for all three stat
/// arguments. The description shows the association's registration fee, or a for-free label when
/// the fee is zero, whatever item is selected, even though a selection change still calls
/// UpdateItemProperty. OnRegisterBoxer hands the registration to the GUI event handler.
/// </summary>
public class UIRegSkinPanel : UIShopItemPanel {
    public override void Refresh() {
        if (null != _status) {
            StatUpgradeInfo curUpgrades = GameManager.instance.enemy.upgrades;

            _status.Reset();
            _status.Refresh(curUpgrades, curUpgrades, curUpgrades);
        }

        if (_ShowItemIcon) {
            RefreshItemIcons();
        }

        UIShopItem item = (UIShopItem)_ListItems.SelectedItem;
        UpdateItemProperty(item ? item.itemInfo : null);
    }

    public override void OnSelectShopItem() {
        UIShopItem item = (UIShopItem)_ListItems.SelectedItem;
        UpdateItemProperty(item ? item.itemInfo : null);
    }

    public override void UpdateItemProperty(ShopItemInfo itemInfo) {
        if (null == _desc) { return; }

        string label = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_NewBoxer_Fee);
        int registrationFee = GameManager.theAssociation.registrationFee;
        if (registrationFee == 0) {
            string item = StringTable.instance.GetItem(StringTable.StringId.Menu_Main_NewBoxer_ForFree);
            _desc.Refresh(label, item, false, false, string.Empty);
        } else {
            _desc.Refresh(label, registrationFee.ToString(), true, true, string.Empty);
        }
    }

    public void OnRegisterBoxer() {
        GUIEventHandler.instance.OnRegisterBoxer();
    }

}
