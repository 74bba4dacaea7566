/// <summary>
/// The costume shop: the menu scene with the player alone on the turntable and the item panels.
/// Items tried on are only a preview; leaving an item list or the mode dresses the player again
/// in what the save says is worn.
/// </summary>
public class ShopMode : MenuMode
{
    public ShopMode()
    {
        _modeID = GameModeID.SHOP;
    }

    public override void BringInPanel()
    {
        if (GameManager.instance.started)
        {
            GUIEventHandler.instance.BringInShopPanel();
        }
    }

    public override void OnSelected()
    {
        base.OnSelected();
        RestoreWearings();
    }

    public override void OnLeaveMode()
    {
        base.OnLeaveMode();
        RestoreWearings();
    }

    /// <summary>
    /// Called by UIShopItemPanel when it goes back to the shop panel.
    /// </summary>
    public void OnBack()
    {
        RestoreWearings();
    }

    protected void RestoreWearings()
    {
        ShopData shop = ShopData.instance;
        if (null == shop)
            return;

        StatUpgradeInfo stat = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
        int[] item_ids = SaveData.GetWearingItems();
        ShopData.ApplyItemEffect(stat, item_ids);
        GameManager.instance.player.SetStats(stat);
        shop.DressUp(GameManager.instance.player, item_ids);
        shop.SetCustomer(GameManager.instance.player);
    }
}
