/*
 * Shows the groggy animation and effect while the athlete's groggy flag stays set. Once it clears,
 * it forces the idle state and runs the next action.
 */
using UnityEngine;

public class GroggyState : AthleteState
{	
	public GroggyState( Athlete athlete, int ID) : base( athlete, ID)
	{
	}
		
	public override void OnEnterState()
	{
		_athlete.PlayAnim( "Groggy" );
		_athlete.ShowGroggyEffect( true );
		_athlete.RageEffectStop();
	}
	
	public override void Update()
	{
		if( _athlete.groggy )
			return;

		_athlete.StateInputForce(Athlete.StateID.IDLE);
		_athlete.DoNextAction();
	}
}
