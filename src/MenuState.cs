/*
 * Menu screens keep the pause button but disable input and the enemy AI.
 */
using UnityEngine;

public class MenuState : GameState
{	
	public MenuState( int ID ) : base(ID)
	{
	}
	
	public override bool pausable { get{ return true; } }

	public override void OnEnterState()
	{
		base.OnEnterState();
		
		InputManager.instance.inputEnabled = false;
		GameManager.instance.enemy.EnableAI(false);
	}
}
