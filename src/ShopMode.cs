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
}
