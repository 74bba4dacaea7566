/*
 * Ends the match as a win, mirroring GameOverState. The player plays its win animation, and an
 * idle enemy plays a random defeat animation. The player is set as winner before MatchReward and
 * the report run. Win events and the result FSM event follow.
 */
using UnityEngine;

public class GameWinState : GameState
{
	public GameWinState( int ID ) : base(ID)
	{}
	
	public override bool pausable{ get{ return false; } }
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		// player win.
		GameManager.instance.player.PlayAnim("Win");

		// enemy animation.
		Athlete enemy = GameManager.instance.enemy;		
		if(enemy.CheckState( Athlete.StateID.IDLE))
		{
			// random value
			int rndValue = CommonAction.RandomValue(0,1);
			enemy.PlayAnim("Defeat"+rndValue.ToString());
		}
		
		GameCamera.instance.followToPlayer = false;
		
		GameManager.instance.winner = GameManager.instance.player;
		GameManager.instance.MatchReward();

		//@Report
		GameManager.instance.ReportGameResult();


		GameManager.instance.curGameMode.OnGameWin();
		GameManager.eventHandler.OnGameWin();
		GameManager.instance.FsmEvent("result");
	}
}
