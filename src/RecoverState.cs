/*
 * Runs a two-step getting-up sequence for an athlete. It plays a get-up clip, then "Recover", then
 * relaxes, and times each step by clip length. The athlete is turned toward the opponent on entry
 * and on every frame.
 */
using UnityEngine;

public class RecoverState : AthleteState {

    public enum SubState
    {
        UP,
        RECOVER
    }

    //==============================================
    // Fields
    //==============================================
    protected SubState  _curSubState;
    protected float     _UpdateTime;

    //==============================================
    // Constructors
    //==============================================
    public RecoverState(Athlete athlete, int ID)                : base(athlete, ID) { }

    //==============================================
    // Public
    //==============================================
	public override void OnEnterState()
    {
        string animName = "UpFront";
        Athlete opponent = GameManager.instance.GetOpponent(_athlete);
        // The get-up clip follows the opponent's current attack when that attack supplies one;
        // otherwise "UpFront" is used.
        if (opponent.curAttack != null && null != opponent.curAttack._UpAnim)
        {
            animName = opponent.curAttack._UpAnim.name;
        }

        _curSubState = SubState.UP;
        _athlete.PlayAnim(animName);
        // The UP step lasts exactly as long as the chosen clip, so Update's switch fires only
        // after it finishes.
        _UpdateTime = Time.time + _athlete.GetAnimationClipLength(animName);   

        // look at opponent
        Athlete p2 = GameManager.instance.GetOpponent(_athlete);
        _athlete.LookAt(p2.TM.position);

        _athlete.Expression(string.Empty, 0f);
    }

    //==============================================
    // Unity
    //==============================================
	public override void Update ()
    {
        // look at opponent
        Athlete opponent = GameManager.instance.GetOpponent(_athlete);
        _athlete.LookAt(opponent.TM.position);

        if (Time.time > _UpdateTime)
        {
            // Each branch runs once per deadline: UP sets a new deadline for the "Recover" clip
            // and moves on, while RECOVER relaxes the athlete.
            switch (_curSubState)
            {
                case SubState.UP:

                    _athlete.PlayAnim("Recover");
                    _UpdateTime = Time.time + _athlete.GetAnimationClipLength("Recover");
                    // The opponent is set back to "Idle" only at this point, when the athlete
                    // moves from getting up to recovering.
                    opponent.PlayAnim("Idle");

                    _curSubState = SubState.RECOVER;
                    break;

                case SubState.RECOVER:
                    _athlete.Relax(true);
                    break;
            }
        }

	}
}
