/*
 * Plays out a mega punch for a hitter and target assigned before entry. The hitter's follow-up
 * commands are queued and the target is held groggy. Enemy AI, input and camera following are
 * switched off, and the punch's sequence object is spawned. OnAttackEnd returns to FIGHTING once
 * no reserved actions remain. OnLeaveState restores control and clears both athletes, so each
 * entry needs a fresh assignment.
 */
using UnityEngine;

public class MegaPunchState : GameState
{
	protected Athlete _hitter;
	protected Athlete _target;
	protected float _damageDP;
	protected float _damageHP;
	protected GameObject _effect;

	public MegaPunchState(int ID) : base(ID )
	{
	}
	
	public override Athlete hitter{ get { return _hitter; }  set{ _hitter = value; } }
	public override Athlete target{ get { return _target; }  set{ _target = value; } }
	public float damageDP{ get { return _damageDP; }  set{ _damageDP = value; } }
	public float damageHP{ get { return _damageHP; }  set{ _damageHP = value; } }
	
	public override void OnEnterState()
	{
		// Without both athletes, the state falls straight back to FIGHTING before
		// base.OnEnterState runs.
		if( null == hitter || null == target)
		{
			GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);
			return;
		}
		
		base.OnEnterState();
		hitter.EnableForceAction();
		
		hitter.ResetReservedActions();
		target.ResetReservedActions();
		
		MegaPunchData mpd = hitter.megaPunchData;
		// The first command is skipped and the rest are reserved. Example: four commands set
		// maxActionCount to 3 and reserve commands two to four.
		if( 1 < mpd.commands.Length )
		{				
			bool first = false;
			hitter.maxActionCount = hitter.megaPunchData.commands.Length - 1;
			foreach( var act in hitter.megaPunchData.commands)
			{
				if( !first )
				{
					first = true;
					continue;
				}

				hitter.ReserveAction( act );
			}
		}

		if( mpd.extraGroggyTime > 0f || 1 < mpd.commands.Length)
		{
			target.Groggy(float.MaxValue);
		}
		
		GameCamera.instance.followToPlayer = false;
		GameManager.instance.enemy.runAI = false;
		
		InputManager.instance.inputEnabled = false;
		
		GameObject res = hitter.megaPunchData.sequence;
		_effect = CommonAction.CreateGameObjectAutoAttach(res);

	}
	
	public override void OnLeaveState()
	{
		hitter.EnableForceAction(false);
		hitter.maxActionCount = 1;
		// The groggy set with float.MaxValue on entry is replaced by extraGroggyTime unless the
		// target is down.
		if(target.down == false)
			target.Groggy( hitter.megaPunchData.extraGroggyTime );

		GameManager.instance.enemy.runAI = true;		
		
		InputManager.instance.inputEnabled = true;

		CommonAction.SafeDestroy( _effect );
		_effect = null;

		_hitter = null;
		_target = null;
	}

	public override void OnAttackEnd( Athlete hitter )
	{
		if( 0 < hitter.reservedActionCount )
			return;

		GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);
	}
}
