/*
 * Runs each frame of a round: it advances the round timer and applies rage consumption. When no
 * time is left, it sends the game to the decision after the last round, or to the corner between
 * rounds.
 */
using UnityEngine;

public class FightingState : GameState
{
	protected SpriteText _TimeLeftMesh;
	public FightingState( int ID ) : base(ID){}

	public override bool pausable{ get{ return true; } }	
	public override void Update() 
	{
		GameManager gm = GameManager.instance;

		gm.curGameMode.UpdateRoundTime();

		gm.ProcRageConsume();

		// check time left.
		float timeLeft = gm.leftRoundTime;
		// Example: with roundCount 3, curRound 3 gives 4 > 3 and ends the match, while curRound 2
		// goes to the corner.
		if( 0 == timeLeft )
		{
			// last round
			if( gm.curRound+1 > Constants.instance.roundCount )
			{
				gm.StateInput(GameManager.GameStateID.DECISION);
				gm.FsmEvent("result");
			}
			else
			{
				GameManager.eventHandler.OnRoundEnd();
				gm.curGameMode.OnRoundEnd();
				gm.FsmEvent("round end");
				gm.StateInput(GameManager.GameStateID.CORNER);
			}
		}
		else
		{
			gm.UpdateRoundTimeText( _TimeLeftMesh );
		}
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		InputManager.instance.inputEnabled = true;
		GameManager.instance.enemy.EnableAI(GameManager.instance.curGameMode.IsNeedAI());		
		_TimeLeftMesh = GUIEventHandler.instance._InGameVS.timeLeft;

		if( null != GameCamera.instance )
			GameCamera.instance.followToPlayer = true;
	}
	
	public override void OnLeaveState()
	{
		GameManager.instance.enemy.EnableAI(false);
		GameCamera.instance.followToPlayer = false;
	}
	
	/// <summary>
	/// The back button is ignored while someone is down.
	/// </summary>
	public override void OnBackButton()
	{
		if(GameManager.instance.isSomeoneDown )
			return;
		
		base.OnBackButton();

	}
}
