/*
 * Plays the hitter's MegapunchStart animation while its opponent is paused and hidden for the
 * clip's length. Input is off for that time, and a start effect chosen by whether the hitter is
 * the player is spawned. Once the clip time passes, Update launches the punch and switches to
 * FIGHTING. OnLeaveState shows and resumes the target and removes the effect.
 */
using UnityEngine;

public class MegaReadyState : GameState
{
	protected Athlete _hitter;
	protected Athlete _target;
	protected GameObject _effect;

	protected float _beginTime;
	protected float _endTime;
	protected float _duration;
	protected string _animName = "MegapunchStart";

	public MegaReadyState(int ID) : base(ID )
	{
	}

	public override Athlete hitter{ get { return _hitter; }  set{ _hitter = value; } }
	public override Athlete target{ get { return _target; }  set{ _target = value; } }
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		_duration  = hitter.GetAnimationClipLength(_animName);
		_beginTime = Time.time;
		_endTime = _beginTime + _duration;
		
		TimeScaleManager.instance.Restore(0f);

		InputManager.instance.inputEnabled = false;

		hitter.Relax();
		hitter.PlayAnim( _animName ); 
		// Any target assigned beforehand is replaced by the hitter's opponent, so only hitter has
		// to be set before entry.
		target = GameManager.instance.GetOpponent( hitter );

		target.Pause(_duration);
		target.Show(false);

		MegaPunchStartEffect effect = Constants.instance._MegaPunchStartEffects;
		GameObject res = GameManager.instance.IsPlayer(hitter) ? effect.forPlayer : effect.forEnemy;
		if( null != res )
		{
			_effect = CommonAction.CreateGameObjectAutoAttach( res );
		}

		GameManager.eventHandler.OnMegaPunchReady( hitter );
		GameManager.instance.FsmEvent("MegaReadyEnter");
	}

	public override void Update ()
	{
		if( Time.time < _endTime )
			return;
		
		hitter.MegaPunch();
		GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);

		InputManager.instance.inputEnabled = true;
	}

	public override void OnLeaveState()
	{
		target.Show(true);
		target.Resume();
		
		GameManager.instance.FsmEvent("MegaReadyLeave");
		CommonAction.SafeDestroy( _effect );
		_effect = null;

		_hitter = null;
		_target = null;
	}
}
