/*
 * Handles a knockdown. On entry it plays the down animation that the game mode names, turns off
 * the groggy and rage visuals, and starts sliding the athlete to a point _distance from the
 * opponent. Update runs that slide over _duration seconds and, once the length of the down
 * animation has passed, asks the GameManager once to start a countdown. Reserved actions are
 * refused throughout.
 */
using UnityEngine;

public class DownState : AthleteState
{
	protected float		_enterTime = 0f;
	protected float 	_countDownStartTime = 0f;
	protected bool		_updatePos = false;
	protected Vector3	_startPos;
	protected Vector3	_endPos;
	
	protected float 	_distance = 0.15f;	// 상대 앞에서 멈출 공간
	protected float		_duration = 0.1f;	// 보간 소요 시간
	
	public DownState( Athlete athlete, int ID) : base( athlete, ID)
	{		
	}
		
	public override void OnEnterState()
	{
		Athlete opponent = GameManager.instance.GetOpponent( _athlete );
		string downAnimName = GameManager.instance.curGameMode.GetDownAnimName( opponent );
		float downAnimTime = _athlete.GetAnimationClipLength( downAnimName );
		
		_enterTime = Time.time;
		// The countdown is due at the moment the down animation would finish.
		_countDownStartTime = _enterTime + downAnimTime;
		
		_athlete.Groggy( 0f );
		_athlete.ShowGroggyEffect( false );
		_athlete.PlayAnim( downAnimName, 1f );
		_athlete.RageEffectStop();
		_athlete.Cry( float.MaxValue );
		
		AdjustPosition();
		
		GameManager.instance.OnDown( _athlete );
	}
	
	public override void Update()
	{
		// Setting the time to zero after the call makes the countdown fire once, with 0 meaning it
		// is already done.
		if( Time.time > _countDownStartTime && 0f != _countDownStartTime)
		{		
			GameManager.instance.TryToCountdown( _athlete );
			_countDownStartTime = 0;
		}
		
		UpdatePosition();
	}
	
	// 지정된 상대로부터 _distance 만큼 떨어진 위치로 조정. 
	protected void AdjustPosition()
	{
		Athlete opponent = GameManager.instance.GetOpponent( _athlete );
		
		Vector3 oppoPos = opponent.TM.position;
		_startPos = _athlete.TM.position;
		
		// The end point lies on the line from the opponent through the athlete. For example, with
		// the opponent at the origin and the athlete at (1,0,0), it is (0.15,0,0). If it falls
		// outside the ring, it is replaced using the ray's intersection distance.
		Vector3 dir = _startPos - oppoPos;
		dir.Normalize();
		_endPos = oppoPos + dir * _distance;
		
		if( !GameManager.instance.boundRing.Contains( _endPos ) )
		{
			float t;
			Ray ray = new Ray( oppoPos, dir );
			GameManager.instance.boundRing.IntersectRay( ray, out t );
			_endPos = oppoPos - dir * t;
		}
		
		_updatePos = true;
	}
	
	protected void UpdatePosition()
	{
		if( !_updatePos )
			return;
		
		// For example, 0.05 s after entry with a 0.1 s duration gives t = 0.5, which is halfway.
		float t = Mathf.Clamp01( (Time.time - _enterTime) / _duration );
		
		_athlete.TM.position = Vector3.Lerp( _startPos, _endPos, t );
		if( 1f <= t )
		{
			_updatePos = false;
		}
	}
	
	public override bool CanReserve(int actionID)
	{
		return false;
	}
}
