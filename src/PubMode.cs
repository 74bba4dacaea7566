using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The graveyard: an endless fight against zombies. Each knocked-down zombie is blown away and a
/// tougher one takes its place (EnemyRegenState); the run ends when the player is knocked out.
/// Every zombie down scores, may roll a random reward, and the best score and down count are kept
/// for the leaderboard.
/// </summary>
public class PubMode : GameMode
{
    public static string leaderboardName = "graves";

    public enum eRewardType
    {
        GOLD,
        CASH,
        ITEM,
    }

    public ZombieItemSet[]      _zombies;
    public RandomNameSet[]      _names;
    /// <summary>
    /// Rolled once per zombie down: the first entry whose cumulative _Chance (in percent) covers
    /// the roll is won. _Param is the amount, or the item id.
    /// </summary>
    public RandomRewardItem[]   _rewards;
    public int                  _scorePerDown = 100;
    /// <summary>
    /// The result screen (UIGravesResult), shown when the run ends.
    /// </summary>
    public GameObject           _ResultPrefab;

    protected int _downCount;
    protected int _score;
    protected int _gold;
    protected Athlete _original;
    protected Athlete _spare;
    protected GameObject _result;

    public PubMode()
    {
        _modeID = GameModeID.PUB_MODE;
    }

    public override bool IsNeedAI()
    {
        return true;
    }

    public override void OnSelected()
    {
        GameManager.instance.LookAtEachOther(true);
        GameManager.instance.player.Reset();
        GameManager.instance.player.Show(true);
        // The zombies fight with the body stats and AI of the roster's first boxer.
        GameManager.instance.SelectEnemy(GameManager.theAssociation.GetBoxerName(0));
        GameManager.instance.enemy.Show(false);

        GameManager.eventHandler.OnGameSelect();
    }

    public override void OnBackButton()
    {
        if (GameManager.instance.isPlaying)
        {
            string msg = StringTable.instance.GetItem(StringTable.StringId.Common_BackToTitle);
            UIMessageBox.instance.Begin(GUIEventHandler.instance.GotoMainMenu, GUIEventHandler.instance.ResumeGame, string.Empty, msg, UIMessageBox.MessageType.YESNO);
            GameManager.instance.Pause(true);
        }
        else
        {
            GUIEventHandler.instance.GotoMainMenu();
        }
    }

    /// <summary>
    /// The graveyard has no clock: its round never runs out (roundTime is endless).
    /// </summary>
    public override void UpdateRoundTimeText(SpriteText mesh, float leftTime)
    {
        if (null != mesh)
            mesh.Text = string.Empty;
    }

    public override void ShowHideUI()
    {
        GUIEventHandler.instance.BringInVsPanel();

        base.ShowHideUI();
    }

    public override void OnGameStart()
    {
        enabled = true;

        ShowHideUI();

        _downCount = 0;
        _score = 0;
        _gold = 0;
        _original = GameManager.instance.enemy;

        GameManager.instance.player.SetCondition(100);
        GameManager.instance.player.Reset();
        PrepareZombie(GameManager.instance.enemy);
        GUIEventHandler.SetFlagCountry(GUIEventHandler.instance._InGameVS.flag1P, GameManager.instance.player.country);
        GUIEventHandler.instance._InGameVS.Reset();

        GameManager.instance.ResetRound();
        GameCamera.instance.followToPlayer = true;

        GameManager.instance.StateInputForce(GameManager.GameStateID.ROUND);
        GameManager.instance.FsmEvent("match");

        PlayBgm();
    }

    /// <summary>
    /// A downed player is counted as in any match. A downed zombie scores and is replaced.
    /// </summary>
    public override void TryToCountdown(Athlete loser)
    {
        if (GameManager.instance.IsPlayer(loser))
        {
            base.TryToCountdown(loser);
            return;
        }

        _downCount++;
        _score += _scorePerDown * _downCount;
        RollReward();

        GameManager.instance.StateInputForce(GameManager.GameStateID.ENEMY_REGEN);
    }

    /// <summary>
    /// Two enemy bodies take turns: the beaten one is blown away while the other comes in as the
    /// next zombie.
    /// </summary>
    public override void Regen()
    {
        Athlete dead = GameManager.instance.enemy;
        if (null == _spare)
        {
            GameObject obj = (GameObject)Instantiate(dead.gameObject);
            _spare = obj.GetComponent<Athlete>();
        }

        Athlete next = _spare;
        _spare = dead;

        GameManager.instance.SwitchBoxer(next);
        PrepareZombie(next);
        next.runAI = false;
        GUIEventHandler.instance.UpdateHealthGauge(next);
    }

    protected void PrepareZombie(Athlete zombie)
    {
        zombie.Reset();
        zombie.Show(true);

        if (null != _zombies && 0 < _zombies.Length)
        {
            List<int> items = new List<int>();
            foreach (int[] part in _zombies[Random.Range(0, _zombies.Length)].ToArray())
            {
                if (null != part && 0 < part.Length)
                    items.Add(part[Random.Range(0, part.Length)]);
            }
            ShopData.instance.DressUp(zombie, items.ToArray());
        }

        string zombieName = zombie.name;
        if (null != _names && 0 < _names.Length)
        {
            RandomNameSet nameSet = _names[Random.Range(0, _names.Length)];
            zombieName = nameSet.name;
            zombie.country = nameSet.country;
        }
        GUIEventHandler.instance.SetInGameVsName(GameManager.instance.player.name, zombieName);
        GUIEventHandler.SetFlagCountry(GUIEventHandler.instance._InGameVS.flag2P, zombie.country);

        // Each zombie is tougher than the last: health grows with the downs so far.
        zombie.maxHP = zombie.orgHP * GameEventHandler.CalcZombieHealth(_downCount);
        zombie.curHP = zombie.maxHP;
    }

    protected void RollReward()
    {
        if (null == _rewards)
            return;

        int roll = Random.Range(0, 100);
        foreach (RandomRewardItem reward in _rewards)
        {
            roll -= reward._Chance;
            if (0 <= roll)
                continue;

            int value = 0;
            int.TryParse(reward._Param, out value);
            switch (reward._Type)
            {
            case eRewardType.GOLD: _gold += value; break;
            case eRewardType.CASH: SaveData.SetTallenor(SaveData.GetTallenor() + value); break;
            case eRewardType.ITEM: SaveData.SetItemPurchased(value, true); break;
            }
            return;
        }
    }

    /// <summary>
    /// Saves the records, pays the gold and shows the result screen, which counts them up.
    /// </summary>
    public override void OnGameOver()
    {
        enabled = false;

        UIGravesResult.prevBest = SaveData.GetGravesBestScore();
        UIGravesResult.prevDownBest = SaveData.GetGravesBestDownCount();
        UIGravesResult.score = _score;
        UIGravesResult.downCount = _downCount;
        UIGravesResult.gold = _gold;

        if (_score > UIGravesResult.prevBest)
            SaveData.SetGravesBestScore(_score);
        if (_downCount > UIGravesResult.prevDownBest)
            SaveData.SetGravesBestDownCount(_downCount);
        SaveData.SetCoin(SaveData.GetCoin() + _gold);
        GameCenterHelper.ReportGravesScore(_score);

        GameManager.instance.achievementManager.OnGameOver();

        UIPanelManager.instance.Dismiss();
        if (null != _ResultPrefab)
            _result = CommonAction.CreateGameObjectAutoAttach(_ResultPrefab);
    }

    public override void OnResultNext()
    {
        CommonAction.SafeDestroy(_result);
        _result = null;

        base.OnResultNext();
        RestoreEnemy();

        GUIEventHandler.instance.EndPopup();
        UIPanelManager.instance.BringIn("Panel_Main_Play_Zombie");
        OnSelected();
        CheckPopupNotice();
    }

    /// <summary>
    /// After a run only the completed achievements are shown.
    /// </summary>
    public override void CheckPopupNotice()
    {
        if (CheckPopupNoticeAchievements())
            return;

        GUIEventHandler.instance.EndPopup();
    }

    public override void OnLeaveMode()
    {
        if (GameManager.instance.isPlaying)
        {
            GameManager.instance.EndGame();
        }
        RestoreEnemy();

        AudienceManager.instance.StopFlashes();
        CommonAction.SafeDestroyWithTag("InGameEffect");
    }

    /// <summary>
    /// Gives the other modes back the enemy body they had before the run.
    /// </summary>
    protected void RestoreEnemy()
    {
        if (null == _original || GameManager.instance.enemy == _original)
            return;

        GameManager.instance.enemy.gameObject.SetActiveRecursively(false);
        _spare = GameManager.instance.enemy;
        GameManager.instance.SwitchBoxer(_original);
        _original.Reset();
        _original.runAI = true;
    }

    public override void TryToHit(Athlete hitter)
    {
        GameManager.instance.TryToHit(hitter);
    }

    public override void OnAttackBegin(Athlete hitter)
    {
        hitter.OnAttack();

        Athlete target = GameManager.instance.GetOpponent(hitter);
        if (target)
        {
            target.OnTargetAttack();
            if (hitter.activeLookAt)
            {
                hitter.LookAt(target.TM.position);
            }
        }

        GameManager.eventHandler.OnTryHit(hitter);
    }

    public override void OnHit(Athlete hitter, Athlete target, NewAttackResult result)
    {
        GameManager.eventHandler.OnHit(hitter, target, result);
        Cheer(hitter, target, result);
    }

    public override void OnMiss(Athlete hitter, Athlete target)
    {
        Cheer(hitter, target);
    }
}
