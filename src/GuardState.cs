/*
 * Holds the GuardOn pose and turns toward the opponent each frame when look-at is active. Only
 * action id 0 may cancel it.
 */
using UnityEngine;

public class GuardState : AthleteState
{		
	public GuardState( Athlete athlete, int ID) : base( athlete, ID)
	{		
	}

	public override void OnEnterState()
	{
		_athlete.PlayAnim("GuardOn", 1f);
	}
	
	public override void Update()
	{
		// 방어 동작중에 적을 바라보도록
		if( _athlete.activeLookAt )
		{
			Athlete opponent = GameManager.instance.GetOpponent( _athlete );
			_athlete.LookAt( opponent.TM.position );
		}
	}
	
	public override bool CanCancel( int cancelActionID )
	{
		if( 0 == cancelActionID ) // idle
			return true;
		return false;
	}
}
