/*
 * Holds the athlete in its current animation for exactly that clip's length, then hands control
 * back through Relax(true) once the clip has finished.
 */
using UnityEngine;

public class ReadyState : AthleteState
{
    protected float     _leaveTime;

    //==============================================
    // Constructors
    //==============================================
    public ReadyState(Athlete athlete, int ID)                      : base(athlete, ID) { }

    //==============================================
    // Unity
    //==============================================
    public override void OnEnterState()
    {
        float length  = _athlete.GetAnimationClipLength(_athlete.curAnimName);
        // The deadline is absolute game time, so entering at 10s with a 1.5s clip lets Update
        // release the athlete from 11.5s onward.
        _leaveTime  = Time.time + length;
    }

	public override void Update ()
    {
        if (_leaveTime < Time.time)
        {
            _athlete.Relax(true);
        }
	}
}
