/*
 * Plays GuardOff, turns toward the opponent while it runs, and hands over to the next action once
 * the clip's length has passed. Any action may cancel it.
 */
using UnityEngine;

public class GuardOffState : AthleteState
{	
	protected float _enterTime = 0f;
	protected float _leaveTime = 0f;
	
	public GuardOffState( Athlete athlete, int ID) : base( athlete, ID)
	{		
	}

	/// <summary>
	/// The event time is the end of the GuardOff clip.
	/// </summary>
	public override float GetEventTime()
	{
		return _leaveTime;
	}
	
	public override void OnEnterState()
	{
		string animName = "GuardOff";
		
		_enterTime = Time.time;
		_leaveTime = Time.time + _athlete.GetAnimationClipLength(animName);
		
		_athlete.PlayAnim( animName, 1f );
	}
	
	public override void Update()
	{
		if( Time.time > _leaveTime )
		{
			_athlete.DoNextAction();
		}
		
		// 방어 동작중에 적을 바라보도록
		if( _athlete.activeLookAt )
		{
			Athlete opponent = GameManager.instance.GetOpponent( _athlete );
			_athlete.LookAt( opponent.TM.position );
		}
	}
	
	public override bool CanCancel( int cancelActionID )
	{
		return true;
	}
	
}
