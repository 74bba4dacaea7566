/*
 * Starts a round. On entry it resets the time and round labels, makes the camera follow the player
 * and sends a "continue" event. It raises the round-start event when the mode has rounds, or the
 * zombie-round-start event when it does not. It also schedules two sound cues, which Update plays
 * once each after their delays.
 */
using UnityEngine;

/// <summary>
/// 回合模式
/// </summary>
public class RoundState : GameState
{
    protected float _enterTime, _leaveTime;
    protected float roundNumTime; //播放倒计时数字的时间
    protected float fightTime; //播放精彩战斗的时间

    public RoundState(int ID) :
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

    protected float delayRoundNumSound
    {
        get
        {
            return 0.5f;
        }
    }

    protected float delayFightSound
    {
        get
        {
            return 1.4f;
        }
    }

    public override void Update()
    {
        //倒计时声音
        if (roundNumTime > 0f && Time.time > roundNumTime)
        {
            if (GameManager.instance.curGameMode.hasRound)
            {
                // The clip index is zero-based, so round 1 plays the first clip.
                SoundManager.instance.PlaySound("RoundNum", GameManager.instance.curRound - 1);
            }
            roundNumTime = 0f;
        }
        //精彩战斗声音
        if (fightTime > 0f && Time.time > fightTime)
        {
            SoundManager.instance.PlaySound("RoundFight");
            fightTime = 0f;
        }
    }

    public override void OnEnterState()
    {
        base.OnEnterState();

        float roundTime = Constants.instance._GameStateTimeTable.roundTime;
        _enterTime = Time.time;
        _leaveTime = _enterTime + roundTime;
        // The time label starts at the full fight time from the time table, not at roundTime.
        GameManager.instance.UpdateRoundTimeText(GUIEventHandler.instance._InGameVS.timeLeft, Constants.instance.gameStateTimeTable.fightTime);
        GameManager.instance.UpdateRoundText(GUIEventHandler.instance._InGameVS.round);
        GameCamera.instance.followToPlayer = true;
        GameManager.instance.FsmEvent("continue");

        //音效
        if (GameManager.instance.curGameMode.hasRound)
        {
            SoundManager.instance.PlaySound("RoundBegin");
            GameManager.eventHandler.OnRoundStart();
        }
        else
        {
            GameManager.eventHandler.OnZombieRoundStart();
        }
        // The cues play 0.5 s and 1.4 s after entry.
        roundNumTime = Time.time + delayRoundNumSound;
        fightTime = Time.time + delayFightSound;
    }

    #endregion
}
