/*
 * Sets up boxer registration: the enemy slot shows the boxer being created, with random stats and
 * the shop's current outfit, while the player is hidden and the face panel opens. After the
 * result, achievement popups come first, followed by a yes/no message. Yes switches to quick match
 * with the boxer named by the static boxerName as the opponent, and no returns to the menu.
 * Leaving the mode shows the player again.
 */
using UnityEngine;

public class RegisterMode : GameMode
{
	// context holding
	public static string boxerName = null;

	public RegisterMode()
	{
		_modeID = GameModeID.REGISTER;
	}

	public override void OnSelected()
	{
        // select boxer
		enabled = true;
		Athlete enemy = GameManager.instance.enemy;

		enemy.Show(true);
		GameManager.instance.RandomEnemyStats();

        // look at "registered boxer"
        GameManager.instance.LookAtEachOther(false);

        // hide player
        GameManager.instance.player.Show(false);

		// send customer to shop
		ShopData.instance.SetCustomer(enemy);

		// dress up boxer
		ShopData.instance.DressUp(enemy, ShopData.instance.currentWearings);

		GameManager.eventHandler.OnGameSelect();

		GUIEventHandler.instance.BringInBoxerFacePanel();
	}

	public override void OnLeaveMode()
	{
		base.OnLeaveMode();

		GameManager.instance.player.Show(true);
	}

	public override void OnBackButton()
	{
		GUIEventHandler.instance.GotoMainMenu();
	}

	public override void CheckPopupNotice()
	{
		// An achievement popup, when shown, takes over the flow; otherwise the registration result
		// follows.
		if (CheckPopupNoticeAchievements())
		{
			return;
		}

		OnResultNext();
	}

	public override void OnResultNext()
	{
		string msg = StringTable.instance.GetItem(StringTable.StringId.Register_Success);

		UIMessageBox.instance.Begin(OnPopupResultYes, OnPopupResultNo, string.Empty, msg, UIMessageBox.MessageType.YESNO);
	}

    private void OnPopupResultYes()
    {
        UIPanelManager.instance.BringIn("Panel_Main_Play_Exhibition");
        // Quick match is selected before the enemy, so SelectEnemy runs with that mode active.
        GameManager.instance.SelectMode(GameModeID.QUICK_MATCH);

        string challengerBoxerName = boxerName;																// challenger name to boxerName
        int iRankingIndex = GameManager.theAssociation.GetRankingIndex(challengerBoxerName);				// index to ranking index
        GameManager.instance.SelectEnemy(iRankingIndex);													// enemy index to ranking index
    }

    private void OnPopupResultNo()
    {
        GameManager.instance.ChangeToMenuMode();
    }
}
