/*
 * Enables input during the tutorial. On leaving, input is disabled, and unless the game is paused,
 * both athletes and the VS interface are reset.
 */
using UnityEngine;

public class TutorialState : GameState
{	
	public TutorialState( int ID ) : base(ID){}
	public override bool pausable { get{ return false; } }
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		InputManager.instance.inputEnabled = true;
	}
	
	public override void OnLeaveState()
	{
		if( !GameManager.instance.paused)
		{
			// reset.
			GameManager.instance.player.Reset();
			GameManager.instance.enemy.Reset();
			GUIEventHandler.instance._InGameVS.Reset();
		}
		InputManager.instance.inputEnabled = false;
	}
}
