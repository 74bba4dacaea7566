/*
 * Ends a drawn match: both athletes play BlowStraight, the game switches to the menu state, and
 * the career play panel is brought in.
 */
using UnityEngine;

public class GameDrawState : GameState
{
	public GameDrawState( int ID ) : base(ID)
	{
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		GameManager.instance.player.PlayAnim("BlowStraight");
		GameManager.instance.enemy.PlayAnim("BlowStraight");
		GameManager.instance.StateInput(GameManager.GameStateID.GAME_MENU);
		UIPanelManager.instance.BringIn("Panel_Main_Play_Career");
	}
}
