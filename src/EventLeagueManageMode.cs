/*
 * Event-league hub mode. It is playable only in the paid app. On selection it shows the player
 * alone, with their saved condition and no camera follow, enters the game-menu state and brings in
 * the league panel. The back button returns to the main menu.
 */
using UnityEngine;

public class EventLeagueManageMode :GameMode{
	public EventLeagueManageMode(){
		_modeID = GameModeID.EVENT_MANAGE;		
	}
	
	public void Start(){
	}
	public override bool IsPlayable ()
	{
		return SaveData.IsPaidApp();
	}
	
	public override void OnGameStart() {
		enabled = true;
	}
	
	public override void OnBackButton() {
		GUIEventHandler.instance.GotoMainMenu();
	}
	
	public override void OnSelected() {
		GameManager.instance.LookAtEachOther(false);
		GameCamera.instance.followToPlayer = false;
		GameManager.instance.player.SetCondition( SaveData.GetCondition() );
		GameManager.instance.player.Exhaust();
		GameManager.instance.player.Show( true );
		GameManager.instance.enemy.Show( false );
		GameManager.instance.StateInput(GameManager.GameStateID.GAME_MENU);
		GameManager.eventHandler.OnGameSelect();
		GUIEventHandler.instance.BringLeaguePanel();
	}
	public override void CheckPopupNotice()
	{
		if( CheckPopupNoticeAchievements()) return;
	}
}
