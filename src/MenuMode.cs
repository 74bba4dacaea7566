/// <summary>
/// Menu-screen mode. Selecting it brings in the menu panel once the game has started, shows only
/// the relaxed player, and forces the GAME_MENU state. It shortens the popup chain to achievements
/// and unlocks before ending the popup, has no attack results, and turns the back button into a
/// quit prompt on the main menu or a return to the main menu elsewhere.
/// </summary>
public class MenuMode : GameMode
{
    public MenuMode()
    {
        // Sets the mode ID here, because GameMode leaves it INVALID.
        _modeID = GameModeID.MENU;
    }

    public void Start()
    {
    }

    public override bool IsPlayable() { return true; }

    public override void OnGameStart()
    {
        enabled = true;
    }

    public override void OnBackButton()
    {
        bool result = (UIPanelManager.instance.CurrentPanel == GUIEventHandler.instance.mainMenuPanel);
        if (result)
        {
            string message = StringTable.instance.GetItem(StringTable.StringId.Common_QuitGame);
            UIMessageBox.instance.Begin(GUIEventHandler.instance.QuitGame, GUIEventHandler.instance.ResumeGame, string.Empty, message, UIMessageBox.MessageType.YESNO);
        }
        else
        {
            GUIEventHandler.instance.GotoMainMenu();
        }
    }

    public virtual void BringInPanel()
    {
        if (GameManager.instance.started)
        {
            GUIEventHandler.instance.BringInMenuPanel();
        }
    }

    public override void OnSelected()
    {
        BringInPanel();

        GameManager.instance.LookAtEachOther(false);
        GameCamera.instance.followToPlayer = false;
        GameManager.instance.player.Relax(true);
        GameManager.instance.enemy.Relax(true);
        GameManager.instance.player.Show(true);
        GameManager.instance.enemy.Show(false);

        GameManager.instance.StateInputForce(GameManager.GameStateID.GAME_MENU);
        GameManager.eventHandler.OnGameSelect();
    }

    /// <summary>
    /// Ends with EndPopup rather than scheduling ShowResultNextPanel.
    /// </summary>
    public override void CheckPopupNotice()
    {
        if (CheckPopupNoticeAchievements())
            return;

        if (CheckPopupNoticeUnlock())
            return;

        GUIEventHandler.instance.EndPopup();
    }
    public override NewAttackResult CalcAttackResult(Athlete hitter, Athlete target)
    {
        return null;
    }

	protected void RestoreWearings() {
		ShopData shop = ShopData.instance;
		if( null == shop ) {
			//shop 데이터를 못받아오므로 외형설정 불가능함
			return;
		}
        // Level status and upgrades are summed, item effects are applied to that sum, and the
        // result becomes the player's stats before the worn items are put on the player.
        StatUpgradeInfo stat = SaveData.GetLevelStatus() + SaveData.GetUpgrade();
		int[] item_ids = SaveData.GetWearingItems();
		ShopData.ApplyItemEffect( stat, item_ids );
		GameManager.instance.player.SetStats( stat );
		shop.DressUp( GameManager.instance.player, item_ids );
		shop.SetCustomer( GameManager.instance.player );
	}
}
