/*
 * Base for the game's states, bound to the GameManager state machine. On entry, the pause button
 * follows pausable. The back button opens the exit popup only in pausable states.
 */
using UnityEngine;

public class GameState : State
{
	public GameState( int ID ) : base(GameManager.instance.stateMachine, ID)
	{
	}

	public virtual void OnAttackEnd( Athlete hitter ){}
	public virtual Athlete hitter{ get; set; }
	public virtual Athlete target{ get; set; }
	public virtual bool pausable{ get{ return true; } }

	public override void OnEnterState()
	{
		base.OnEnterState();
		GUIEventHandler.instance.ShowPauseButton(pausable);
	}

	public virtual void OnBackButton()
	{
		if( !pausable )
			return;

		GUIEventHandler.instance.PopupExit();
	}
}
