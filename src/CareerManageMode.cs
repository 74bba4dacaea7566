/*
 * Game mode for the career league management screen; it shows only the player with the saved
 * condition applied, sets the menu input state and brings up the league panel.
 */
using UnityEngine;

/// <summary>
/// When player in career mode, appear league management screen
/// </summary>
public class CareerManageMode : GameMode
{
    public CareerManageMode()
    {
        _modeID = GameModeID.CAREER_MANAGE;
    }

    public void Start()
    {
    }

    public override bool IsPlayable()
    {
        // Playable only when SaveData reports the paid app.
        return SaveData.IsPaidApp();
    }

    public override void OnGameStart()
    {
        this.enabled = true;
    }

    public override void OnBackButton()
    {
        GUIEventHandler.instance.GotoMainMenu();
    }

    public override void OnSelected()
    {
        Debug.Log("CareerManageMode");
        //No rival
        GameManager.instance.LookAtEachOther(false);
        // The camera stops following the player while the management panel is up.
        GameCamera.instance.followToPlayer = false;
        GameManager.instance.player.SetCondition(SaveData.GetCondition());
        GameManager.instance.player.Exhaust();
        
        GameManager.instance.player.Show(true);
        GameManager.instance.enemy.Show(false);
        //최초로 들어왔을 때 상황을 "초기 게임 입력 가능 상황"으로 초기화
        GameManager.instance.StateInput(GameManager.GameStateID.GAME_MENU);
        GameManager.eventHandler.OnGameSelect();
        GUIEventHandler.instance.BringLeaguePanel();
    }

    /// <summary>
    /// Only achievement notices are checked here; the base popup chain is not called.
    /// </summary>
    public override void CheckPopupNotice()
    {
        if (CheckPopupNoticeAchievements())
            return;
    }
}
