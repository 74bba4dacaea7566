/*
 * Ends the match as a loss. The enemy plays its win animation, and the player plays a random
 * defeat animation only if idle. The enemy is set as winner before rewards and the report run.
 * Game-over events then go to the mode and the handler, and the result FSM event is sent.
 */
using UnityEngine;

public class GameOverState : GameState
{
	public GameOverState( int ID ) : base(ID)
	{}
	
	public override bool pausable{ get{ return false; } }

	public override void OnEnterState()
	{
		base.OnEnterState();
		
		// player lose effect.		
		GameManager.instance.enemy.PlayAnim("Win");
		
		// player animation.
		Athlete player = GameManager.instance.player;
		if(player.CheckState( Athlete.StateID.IDLE))
		{
			// random value
			int rndValue = CommonAction.RandomValue(0,1);
			player.PlayAnim("Defeat"+rndValue.ToString());
		}
		
		GameCamera.instance.followToPlayer = false;

		GameManager.instance.winner = GameManager.instance.enemy;
		
		// calc reward.
		GameManager.instance.MatchReward();

		//@Report
		GameManager.instance.ReportGameResult();

		GameManager.instance.curGameMode.OnGameOver();
		GameManager.eventHandler.OnGameOver();
		
		GameManager.instance.FsmEvent("result");
	}
}
