/*
 * Chooses an animation and a facial expression from the saved condition. Each ExhaustStep pairs a
 * condition threshold with an animation name.
 */
using UnityEngine;
using System;

[Serializable]
public class ExhaustStep
{
	public float condition;
	public string animation;
}


public class ExhaustedState : AthleteState
{	
	public ExhaustedState( Athlete athlete, int ID) : base( athlete, ID)
	{
	}
		
	public override void OnEnterState()
	{
		// The condition is divided by 100, and the first step whose threshold is above it wins.
		// For example, 0.3 against steps of 0.2 and 0.5 picks the 0.5 step, and Idle is used when
		// no step matches.
		float currentCondition = SaveData.GetCondition() / 100.0f;
		
		string anim = "Idle";
		
		foreach( ExhaustStep step in Constants.instance.exhaustAnimation )
		{
			if( currentCondition < step.condition )
			{
				anim = step.animation;
				break;
			}
		}
		
		if( anim.Length > 0 && !_athlete.IsPlaying( anim ))
			_athlete.PlayAnim( anim );

		string exp = string.Empty;		
		foreach( ExhaustStep step in Constants.instance.exhaustExpression )
		{
			if( currentCondition < step.condition )
			{
				exp = step.animation;
				break;
			}
		}
		
		// A found expression is held with no time limit until OnLeaveState clears it.
		_athlete.Expression( exp, exp.Length > 0 ? float.MaxValue : 0f );
	}
	
	public override void OnLeaveState()
	{
		_athlete.Expression( string.Empty, 0f );
	}
}
