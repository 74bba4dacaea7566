using UnityEngine;

/// <summary>
/// The break between rounds. Both boxers go back to their corners idle and the corner panel shows;
/// the FSM ends the break through GameManager.OnCornerEnd, which starts the next round.
/// </summary>
public class CornerState : GameState
{
	public CornerState( int ID ) : base(ID)
	{
	}

	public override void OnEnterState()
	{
		base.OnEnterState();

		GameManager gm = GameManager.instance;

		InputManager.instance.inputEnabled = false;
		gm.enemy.EnableAI(false);
		gm.ResetComboHit();

		gm.player.ResetReservedActions();
		gm.enemy.ResetReservedActions();
		gm.player.Relax(true);
		gm.enemy.Relax(true);

		gm.curGameMode.ResetTransforms();

		if( null != GameCamera.instance )
			GameCamera.instance.followToPlayer = false;

		GUIEventHandler.instance.BringInCornerPanel();
	}
}
