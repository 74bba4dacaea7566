using UnityEngine;

/// <summary>
/// The last round ran out without a knock-out: on its first update it gives the result by
/// GameManager.DidWinTheGame (DP, then HP, then downs, then damage, then the host). When neither
/// side wins, the bout is a draw.
/// </summary>
public class DecisionState : GameState
{
	public DecisionState( int ID ) : base(ID)
	{
	}

	public override bool pausable{ get{ return false; } }

	public override void OnEnterState()
	{
		base.OnEnterState();

		InputManager.instance.inputEnabled = false;
		GameManager.instance.enemy.EnableAI(false);
	}

	public override void Update()
	{
		GameManager gm = GameManager.instance;

		gm.player.ResetReservedActions();
		gm.enemy.ResetReservedActions();
		gm.player.Relax(true);
		gm.enemy.Relax(true);

		if( gm.DidWinTheGame( gm.player ) )
			gm.StateInput( GameManager.GameStateID.GAME_WIN );
		else if( gm.DidWinTheGame( gm.enemy ) )
			gm.StateInput( GameManager.GameStateID.GAME_OVER );
		else
			gm.StateInput( GameManager.GameStateID.GAME_DRAW );
	}
}
