/*
 * Drives one attack on a timeline fixed when the state is entered. OnEnterState reads the
 * athlete's current attack, divides its authored hit, cancel, total and trail times by the attack
 * speed, and starts the animation. Each Update then checks those absolute times: after the leave
 * time it ends the attack and moves on to the next action, after the hit time it asks the game
 * mode once to resolve a hit, and after the cancel time it runs a reserved action if one is
 * queued. Pauses and start-time adjustments shift the stored times so the checks stay in line with
 * the animation.
 */
using UnityEngine;

/// <summary>
/// 공격에 들어갔을 시 실질적인 히트체크.
/// </summary>
public class AttackState : AthleteState
{
	/// <summary>
	/// Set once the hit check has run. It also switches GetEventTime from the hit time to the leave
	/// time.
	/// </summary>
	protected bool			_tryHit = false;
	/// <summary>
	/// Set once the cancel point has passed, so the queue of reserved actions is checked only on
	/// that one frame.
	/// </summary>
	protected bool			_tryCancel = false;
	/// <summary>
	/// This and the next three fields are absolute Time.time values computed in OnEnterState, not
	/// durations.
	/// </summary>
	protected float			_enterTime = 0f;
	protected float			_hitTime = 0f;
	protected float			_cancelTime = 0f;
	protected float 		_leaveTime = 0f;
	protected AttackStats 	_curAttack = null;
	protected string		_animName = null;
	protected AttackAttribute	curAttack;

	/// <summary>
	/// Divides every authored time. For example, an authored hitTime of 0.3 at speed 1.5 puts the
	/// hit 0.2 s after entry.
	/// </summary>
	protected float _attackSpeed = 1f;

	
	protected Transform		_trailTarget = null;
	/// <summary>
	/// Null when no trail is pending. UpdateTrail clears each value after it fires, so the effect
	/// is created once and detached once.
	/// </summary>
	protected float?		_trailBeginTime = null;
	protected float?		_trailEndTime = null;
	
	public AttackState( Athlete athlete, int ID) : base( athlete, ID)
	{		
	}
	
	// 보팅 트리거 시, Blow 시 필요한 정보 ^^;
	public float	cancelTime
	{
		get{ return _cancelTime;}
	}
	
	public float	hitTime
	{
		get{ return _hitTime;}
	}
	
	public override void OnPaused( float duration )
	{
		// Only times still in the future are pushed back. A time that has already passed stays
		// put, so a check that has fired is not scheduled again. For example, a 2 s pause at time
		// 10 moves a hit at 10.5 to 12.5.
		if( _hitTime > Time.time )
			_hitTime += duration;
		if( _cancelTime > Time.time )
			_cancelTime += duration;
		if( _leaveTime > Time.time )
			_leaveTime += duration;
	}
	
	public override float GetEventTime()
	{
		// Before the hit the event time is the moment of impact. After the hit check it is the end
		// of the whole attack.
		if( _tryHit )
			return _leaveTime;
		return _hitTime;
	}
	
	public override void AdjustStateTime( float elapsed )	
	{
		// Moving every time back by elapsed makes the attack behave as if it had started earlier,
		// and the animation is then placed to match. For example, with enter 10 and leave 11, at
		// time 10.2 an elapsed of 0.3 gives enter 9.7 and leave 10.7, so the normalized time is
		// 0.5 / 1.0 = 0.5.
		_enterTime -= elapsed;
		_hitTime -= elapsed;
		_cancelTime -= elapsed;
		_leaveTime -= elapsed;
		
		float normalizedTime = (Time.time - _enterTime)/(_leaveTime-_enterTime);
		
		_athlete.SetAnimTime( _animName, normalizedTime, true );
	}
	
	public override void OnEnterState()
	{
		_tryHit = false;
		_tryCancel = false;
		curAttack = _athlete.curAttack;
		
		// Speed is reset to 1 and read from the athlete only outside the MEGA_PUNCH game state. In
		// that state attacks play at their authored timing.
		_attackSpeed = 1f;
		if (!GameManager.instance.CheckGameState(GameManager.GameStateID.MEGA_PUNCH))
		{
			_attackSpeed = _athlete.GetAttackSpeed(curAttack._Category);
		}
		
		// The animation speed also includes the attack's own time scale, while the timeline uses
		// only _attackSpeed.
		float animSpeed = _attackSpeed / curAttack._AnimTimeScale;
		_animName = curAttack._Anim.name;
		
		_enterTime = Time.time;
		_hitTime = _enterTime + curAttack.hitTime / _attackSpeed;
		_cancelTime = _enterTime + curAttack.cancelTime / _attackSpeed;
		_leaveTime = _enterTime + curAttack.totalTime / _attackSpeed;
		
		// The left or right trail anchor is chosen from the side that the attack id belongs to.
		if( curAttack.isTrail)
		{
			_trailBeginTime = _enterTime + curAttack.trailBeginTime / _attackSpeed;
			_trailEndTime = _enterTime + curAttack.trailEndTime / _attackSpeed;
			if( Athlete.GetSide( curAttack.id ) == CommonDefine.ActionSide.LEFT )
				_trailTarget = _athlete._trailLeft;
			else
				_trailTarget = _athlete._trailRight;
		}
		else
		{
			// These fields carry over between entries. Clearing them stops a trail from an earlier
			// attack from firing.
			_trailTarget = null;
			_trailBeginTime = null;
			_trailEndTime = null;
		}
		
		_athlete.PlayAnim( _animName, animSpeed );
		
		GameManager.instance.curGameMode.OnAttackBegin( _athlete );
	}
	
	public override void OnLeaveState()
	{
		// Removes a trail that is still attached when the state is left before the trail end time.
		DetachTrailEffect();
		GameManager.instance.OnLeaveAttackState(_athlete);
	}
	
	public override void Update()
	{
		// The leave check runs first and returns, so the hit and cancel checks never run on the
		// frame the attack ends.
		if( Time.time > _leaveTime )
		{
			GameManager.instance.OnAttackEnd( _athlete );
			_athlete.DoNextAction();
			_athlete.ResumeAnim();
			return;
		}
		
		if( !_tryHit && Time.time > _hitTime )
		{
			_tryHit = true;
			GameManager.instance.curGameMode.TryToHit( _athlete );
		}
		
		if( !_tryCancel && Time.time > _cancelTime )
		{
			_tryCancel = true;
			
			// A reserved action starts early at the cancel point only if one is queued. Otherwise
			// the attack runs on to its leave time.
			if( _athlete.reservedActionCount != 0 )
				_athlete.DoNextAction();
		}
		
		UpdateTrail();
	}	
	
	private void UpdateTrail()
	{
		if( null != _trailBeginTime && Time.time >= _trailBeginTime.Value )
		{
			CreateTrailEffect();
			_trailBeginTime = null;
		}
		if( null != _trailEndTime && Time.time >= _trailEndTime.Value )
		{
			DetachTrailEffect();
			_trailEndTime = null;
		}
	}
	
	private void CreateTrailEffect()
	{
		if( null == _trailTarget )
			return;

		// The trail lives for the time left until the trail end, multiplied by the speed when the
		// speed is above 1. For example, 0.1 s left at speed 2 gives a trail time of 0.2 s.
		float duration = (_trailEndTime.Value - Time.time) * Mathf.Max( _attackSpeed, 1f);
		GameObject effectObject = CommonAction.CreateGameObjectAndAttach( Constants.instance.effectsInGame.punchTrail, _trailTarget );
		TrailRenderer[] trails = effectObject.GetComponentsInChildren<TrailRenderer>();
		foreach( TrailRenderer trail in trails )
		{
			trail.time = duration;
			trail.enabled = true;
		}
	}
	
	private void DetachTrailEffect()
	{
		if( null == _trailTarget )
			return;
		
		// Unparents everything under the anchor, so the trail stays in world space. Clearing the
		// anchor makes any later call return early.
		_trailTarget.DetachChildren();
		_trailTarget = null;
	}
	
	public override bool IsFinished()
	{
		return Time.time >= _leaveTime;
	}
			
	public override bool CanCancel( int cancelActionID )
	{
		// Weaving and mega punch can always cancel, and guard can cancel only with fast blocking.
		// Any other action must wait for the cancel time and then pass the attack's own reserve
		// rules.
		switch( (Athlete.NewActionID)cancelActionID)
		{
		case Athlete.NewActionID.WEAVING_L:
		case Athlete.NewActionID.WEAVING_R:
			return true;
		case Athlete.NewActionID.GUARD:
			return _athlete.fastBlocking;
		case Athlete.NewActionID.MEGAPUNCH:
			return true;
		}
		
		if( Time.time > _cancelTime )
		{
			return curAttack.CanReserve( (Athlete.NewActionID)cancelActionID);
		}
		
		return false;
	}
	
	public override bool CanReserve( int actionID )
	{
		return curAttack.CanReserve((Athlete.NewActionID) actionID);
	}
	
	public override float GetLeftTime()
	{
		// Clamped to zero once the leave time has passed.
		return Mathf.Max( 0f, _leaveTime - Time.time );
	}
}
