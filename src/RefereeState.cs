/*
 * Runs the pause after one athlete has gone into recovery. On entry it takes the recovering side
 * as the loser and the other side as the winner. Over the recovery time it fills the loser's bar
 * toward a target value, then raises the resume-fight event once. When the ready time has also
 * passed and both athletes are idle, it hands control back to the fighting state.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 裁判员模式，当有选手体力值为0进入裁判员模式
/// 从判定体力值为0，到发出裁判员信号
/// </summary>
public class RefereeState : GameState
{
    protected float _enterTime, _resumeTime, _leaveTime;
    protected float _deltaValue, _finalValue;
    protected Athlete _winner; //胜者，即恢复后的selecter
    protected Athlete _loser; //负者，即不恢复的unselected
    protected UIProgressBar _targetBar;

    public RefereeState(int ID) :
        base(ID)
    {
    }

    #region GameState覆盖
    public override bool pausable
    {
        get
        {
            return true;
        }
    }
    public override void Update()
    {
        // Leaving needs the timer and both athletes in IDLE, so the switch to FIGHTING can happen
        // later than _leaveTime.
        if (Time.time >= _leaveTime && _winner.CheckState(Athlete.StateID.IDLE) && _loser.CheckState(Athlete.StateID.IDLE))
        {
            GameManager.instance.StateInput(GameManager.GameStateID.FIGHTING);
        }
        // Zero marks the resume step as done, so the event fires and the bar snaps to its target
        // only once.
        if (Time.time >= _resumeTime && _resumeTime != 0f)
        {
            GameManager.eventHandler.OnResumeFight();
            _targetBar.Value = _finalValue;
            _resumeTime = 0f;
        }
        else
        {
            // Fills at _deltaValue per second and is clamped at the target; for example, a target
            // of 0.6 with 2 s of recovery rises 0.3 per second.
            _targetBar.Value = Mathf.Min(_targetBar.Value + _deltaValue * Time.deltaTime, _finalValue);
        }
    }

    public override void OnEnterState()
    {
        base.OnEnterState();

        float recoveryTime = Constants.instance._GameStateTimeTable.recoveryTime;
        _enterTime = Time.time;
        // Resume comes after recoveryTime, and leaving is allowed fightReadyTime after that.
        _resumeTime = _enterTime + recoveryTime;
        _leaveTime = _resumeTime + Constants.instance._GameStateTimeTable.fightReadyTime;
        // The player is the loser only when in RECOVER; in every other case the enemy is taken as
        // the loser.
        _loser = GameManager.instance.player.CheckState(Athlete.StateID.RECOVER) ? GameManager.instance.player : GameManager.instance.enemy;
        _winner = GameManager.instance.GetOpponent(_loser);
        _finalValue = _loser.curDP / _loser.maxHP;
        // This rate makes a bar that starts at zero reach _finalValue exactly at _resumeTime.
        _deltaValue = _finalValue / recoveryTime;
        _targetBar = GameManager.instance.IsPlayer(_loser) ? GUIEventHandler.instance._InGameVS.dp1P : GUIEventHandler.instance._InGameVS.dp2P;
        _winner.Relax();
        GameCamera.instance.followToPlayer = true;

        EffectByState effectByState = Constants.instance.GetEffectByState(GameManager.GameStateID.REFEREE);
        if (effectByState != null)
        {
            CommonAction.CreateGameObjectAutoAttach(effectByState.enter);
        }
    }

    public override void OnLeaveState()
    {
        //退出裁判员阶段
        EffectByState effectByState = Constants.instance.GetEffectByState(GameManager.GameStateID.REFEREE);
        if (effectByState != null)
        {
            CommonAction.CreateGameObjectAutoAttach(effectByState.leave);
        }
    }
    #endregion
}
