/*
 * Stages the award ceremony for event leagues, reading rankings from the event league manager
 * cached in OnSelected. It places podium finishers and the player in slots, and dresses rivals in
 * costume IDs from the current difficulty's NPC data. CheckPlayerReward decides the championship,
 * stores the clear reward and registers a local push. The result panel sends earned money to the
 * server for ranking points and swaps the next button for a champion button. The champion path
 * leads to the gacha mode with the stored reward, and popups chain through CheckPopupNotice as
 * each closes.
 */
using UnityEngine;
using System.Collections.Generic;
using MaldivesUnity;
using MaldivesUnity.LitJson;

public class EventLeagueAward : GameMode
{
    /// <summary>
    /// Podium slots filled from the event league table, zero-based rankings 0 to 2.
    /// </summary>
    private const int AWARD_RANKING = 3;
    private const int AWARD_BOXER_NUM = 4;
    /// <summary>
    /// Compared with the one-based rank, so second place and below get the encouragement popup.
    /// </summary>
    private const int ENCOURAGE_RANKING = 2;

    [System.Serializable]
    public class AwardItems
    {
        public int[] _ID; // item id array
    }

    #region///// Reward Box /////////
    public AnimationClip[] _awardAnim = null;   
    protected PunchMachine _punchMachine;   
    protected bool _changed = false;
    protected bool _encourage = false;
    protected bool _isRewarded = false;
    /// <summary>
    /// Cached from the league manager in OnResultNext and saved as the last champion level when the
    /// player won.
    /// </summary>
    protected int LeagueLevel;
    public SpriteText Nextbtn;
    protected GameObject _nextPanelInstance = null;
    public GameObject PunchMachinePrefab;
    public GameObject _hitEffect;

    /// <summary>
    /// Set in OnSelected; every method reading it depends on that call having run first.
    /// </summary>
    private EventLeagueManager leagueMgr;
    #endregion

    /// <summary>
    /// Four slots: three podium rankings plus slot 3 for the player when ranked below the podium.
    /// </summary>
    protected Athlete[] _boxers = new Athlete[4];
    private Dictionary<string, int> _upgradeStorage = new Dictionary<string, int>();
    public AwardItems[] _awardItems = new AwardItems[4];
    public GameObject[] _uiEffect = new GameObject[AWARD_BOXER_NUM];
    public GameObject[] _sceneEffect = new GameObject[AWARD_BOXER_NUM];

    protected Athlete[] extraInstance = new Athlete[2];
    protected List<GameObject> _effects = new List<GameObject>();

    public EventLeagueAward()
        : base()
    {
        _modeID = GameModeID.EVENT_AWARD;
    }
     
    public override bool pausable
    {
        get { return false; }
    }
    #region Delegate method Pool
    private static System.Action<TallenorResult, JsonData> cc;
    #endregion
    public void Start()
    {

    }

    public override void OnBackButton()
    {

    }

    /// <summary>
    /// Returns the boxer object in a ranking slot, or null when the slot is past the end or empty.
    /// </summary>
    public GameObject GetTarget(int ranking)
    {
        if (null != _boxers && ranking < _boxers.Length
            && null != _boxers[ranking])
        {
            return _boxers[ranking].gameObj;
        }
        return null;
    }

    public override void OnGameStart()
    {
        this.enabled = true;
    }


    /// <summary>
    /// A championship sends the player to the gacha mode, with the stored champion reward ID marked
    /// as an event reward; otherwise the player returns to the menu. OnGameOver runs first in both
    /// cases.
    /// </summary>
    public override void OnResultNext()
    {
        LeagueLevel = leagueMgr.leagueLevel;
        if (CheckPlayerReward() == true)
        {
            SaveData.SetLastleagueChampionLevel(LeagueLevel);
            OnGameOver();
            GameManager.instance.EventRewardToGacha = true;
            GameManager.instance.EventRewardToGachaID = SaveData.GetChampionReward();
            GameManager.instance.ChangeMode(GameModeID.GACHA);
        }
        else
        {
            OnGameOver();
            GameManager.instance.ChangeMode(GameModeID.MENU);
        }
    }

    public override void OnLeaveMode()
    {
        GameManager.instance.EndGame();

        Reset();

        if (null != GarbageCollector.instance)
        {
            GarbageCollector.instance.Collect();
        }
    }

    /// <summary>
    /// Destroys only spawned instances and effects; the shared player and enemy are released from
    /// the slots but kept.
    /// </summary>
    protected void Reset()
    {
        int i;

        for (i = 0; i < extraInstance.Length; ++i)
        {
            Athlete cur = extraInstance[i];
            if (null == cur)
            {
                continue;
            }
            CommonAction.SafeDestroy(cur.gameObject);
            extraInstance[i] = null;
        }

        foreach (GameObject effect in _effects)
        {
            CommonAction.SafeDestroy(effect);
        }
        _effects.Clear();

        if (_changed)
        {
            // Dress up player with current wearing items.
            int[] items = SaveData.GetWearingItems();
            ShopData.instance.DressUp(GameManager.instance.player, items);
            _changed = false;
        }

        AudienceManager.instance.StopFlashes();

        CommonAction.SafeDestroyWithTag("InGameEffect");

        for (i = 0; i < _boxers.Length; ++i)
        {
            _boxers[i] = null;
        }
    }

    public override void OnGameOver()
    {
        base.OnGameOver();
        GameManager.eventLeagueManager.OnAwardingEnd();
    }

    public override void DoCeremony()
    {
    }
    public override void DoProvoke()
    {
    }

    private void InitExtraInstance()
    {
        int winningRanking = leagueMgr.player.rankingIndex;
        // One extra instance when the player occupies a podium slot, two when three rivals must be
        // placed, e.g. rankingIndex 4 gives 2.
        int instanceNum = winningRanking < AWARD_RANKING ? 1 : 2;
        GameObject asset = GameManager.instance._enemyPrefab;

        for (int i = 0; i < instanceNum; ++i)
        {
            GameObject go = (GameObject)GameObject.Instantiate(asset);
            extraInstance[i] = go.GetComponent(typeof(Athlete)) as Athlete;
        }
    }

    /// <summary>
    /// Set-based merge of reward IDs onto worn IDs with no belt handling, so duplicates collapse
    /// and order is not defined. If either side is null or empty, the other array is returned.
    /// </summary>
    private int[] WearRewardItems(int[] wearings, int[] rewards)
    {
        if (null == wearings || wearings.Length == 0)
        {
            return rewards;
        }
        if (null == rewards || rewards.Length == 0)
        {
            return wearings;
        }

        HashSet<int> set = new HashSet<int>(wearings);
        foreach (int id in rewards)
        {
            set.Add(id);
        }

        int[] finalItems = new int[set.Count];
        set.CopyTo(finalItems);
        return finalItems;
    }

    /// <summary>
    /// The player is not redressed here, so _changed stays as it was; rivals wear only their NPC
    /// costume.
    /// </summary>
    private void InitBoxers()
    {
        int extraIndex = 0;

        // init player
        GameManager.instance.player.Relax(true);
        GameManager.instance.enemy.Relax(true);

        Debug.Log("AWARD_RANKING : " + AWARD_RANKING);
        for (int i = 0; i < AWARD_RANKING; ++i)
        {
            if (i == leagueMgr.player.rankingIndex)
            {
                _boxers[i] = GameManager.instance.player;
            }
            else
            {
                LeagueEntry entry = leagueMgr.GetEntryByRanking(i);
                if (null == entry) continue;
                // Rivals are matched to the current difficulty's NPC data by display name; with no
                // match the list stays empty and the rival is dressed with no costume items.
                List<int> rewards = new List<int>();
                rewards.Clear();
                //여기 다시 npc 체크 하는 거
                foreach (EventLeagueNpcData npc in leagueMgr.CurrentLeague.LeagueDifficultData[leagueMgr.leagueLevel].NpcDatas)
                {
                    if (npc.NpcDispName.Equals(entry.name))
                    {
                        Debug.Log("Entry name : "+ entry.name);
                        rewards = new List<int>(npc.CostumeIDs);
                        break;
                    }
                }
                // The boxer record is looked up by the entry's EventLeagueAI key rather than its
                // name; a missing record leaves the face file name empty.
                BoxerData boxerData = GameManager.theAssociation.GetBoxer(entry.EventLeagueAI);
                // The first rival reuses the shared enemy; later rivals take extraInstance[0] and
                // then [1].
                Athlete asset = extraIndex == 0 ? GameManager.instance.enemy : extraInstance[extraIndex - 1];
                asset.name = entry.name;


                //여기 아바타 입히기
                string faceFileName = null != boxerData ? boxerData.faceFileName : string.Empty;

                ShopData.instance.DressUp(asset, rewards.ToArray(), faceFileName);
                asset.Show(true);
                _boxers[i] = asset;

                ++extraIndex;
            }
        }

        // For record
        if (leagueMgr.player.rankingIndex + 1 > AWARD_RANKING)
        {
            // The player also goes into slot 3 when ranked fourth or lower.
            _boxers[AWARD_RANKING] = GameManager.instance.player;
        }

        int boxerIndex = 0;
        foreach (Athlete boxer in _boxers)
        {
            if (null != boxer && boxerIndex < _awardAnim.Length)
            {
                // Clips are matched to slots by index; slots past the end of the clip array play
                // nothing.
                boxer.PlayAnim(_awardAnim[boxerIndex].name);
            }
            ++boxerIndex;
        }
    }

    private void CreateEffect()
    {
        // Clamped so every ranking below the podium uses the slot 3 effects, e.g. rankingIndex 6
        // uses 3.
        int playerRanking = Mathf.Min(leagueMgr.player.rankingIndex, AWARD_RANKING);

        //	Scene effects
        if (null != _sceneEffect[playerRanking])
        {
            _effects.Add(CommonAction.CreateGameObject(_sceneEffect[playerRanking]));
        }

        //	UI effects
        if (null != _uiEffect[playerRanking])
        {
            GameObject go = CommonAction.CreateGameObjectAndAttach(_uiEffect[playerRanking], Constants.instance.guiCamera);
            _effects.Add(go);
        }
    }

    public override void OnSelected()
    {
        // Must be cached before the init calls below, which all read leagueMgr.
        leagueMgr = GameManager.eventLeagueManager;
        _encourage = false;
        InitExtraInstance();
        InitBoxers();
        CreateEffect();


        _isRewarded = false;

        // Forced off, so the reward popup is never raised in this mode.
        _itemUnlocked = false;

        CheckPlayerReward();

        UIPanelManager.instance.Dismiss();
    }

    /// <summary>
    /// The player is champion with playerRanking 1 and fewer than 4 recorded event match leaves.
    /// Each call writes the current difficulty's clear reward when a league is loaded and registers
    /// the local push. It is called from OnSelected, OnResultNext and ShowHideUI, so these writes
    /// repeat.
    /// </summary>
    public bool CheckPlayerReward()
    {
        if (leagueMgr.playerRanking == 1 && SaveData.GetEventMatchLeaveCount() < 4)
        {
            if(leagueMgr.CurrentLeague != null)
            {
                SaveData.SetChampionReward(leagueMgr.CurrentLeague.LeagueDifficultData[leagueMgr.leagueLevel].ClearReward);
            }
            leagueMgr.RegisterLocalPush(true); //우승시 Local Push userMax랑 체크해서 보내기
            return true;
        }
        leagueMgr.RegisterLocalPush(false);

        return false;
    }
    public override void ShowResultNextPanel()
    {
        // Exits early when the result UI is missing.
        if (null == GUIEventHandler.instance ||
            null == GUIEventHandler.instance.fightResult)
        {
            return;
        }

        // The ranking points update runs asynchronously; its callback stores USER_RANKING_PTS from
        // the response only when contents arrive.
        EventLeagueHelper.Instance.UpdateRankingPts(GameManager.eventLeagueManager.leagueID, leagueMgr.earnedMoney,
            (result, contents) =>
            {
                if (contents != null)
                {
                    SaveData.SetEventLeagueRankPts(int.Parse(contents["USER_RANKING_PTS"].ToString()));
                }
            });

        UIPanelManager.instance.BringIn(GUIEventHandler.instance.fightResult.nextPanel);

        bool didWinGame = GameManager.instance.wonMatch;
        FightResultUI result = GUIEventHandler.instance.fightResult;
        // The value is ignored by the override below, which always hides the retry button.
        ShowHideRetryButton(result.retryButton, didWinGame);

        ShowHideUI();

        // Reloads the event league manager once the league end time is at or before the current
        // UTC time.
        if (System.DateTime.Compare(
            GameManager.eventLeagueManager.CurrentLeague.LeagueEndTime, EventLeagueHelper.Instance.UTC_NOW) <= 0)
        {
            GameManager.eventLeagueManager.Load();
        }
    }
    /// <summary>
    /// Hides every object in _Hides, then shows either the champion button or the next button,
    /// depending on CheckPlayerReward.
    /// </summary>
    public override void ShowHideUI()
    {
        Debug.Log("SHow Hide UI ");
        foreach (GameObject obj in _Hides)
        {
            if (null == obj)
            {
                continue;
            }
            obj.SetActiveRecursively(false);
        }

        FightResultUI result = GUIEventHandler.instance.fightResult;
        if (CheckPlayerReward())
        {
            result.championButton.gameObject.SetActiveRecursively(true);
            result.nextButton.gameObject.SetActiveRecursively(false);
        }
        else
        {
            result.championButton.gameObject.SetActiveRecursively(false);
            result.nextButton.gameObject.SetActiveRecursively(true);
        }
    }

    public override void ShowHideRetryButton(UIButton btn, bool hide)
    {
        base.ShowHideRetryButton(btn, true);
    }

    /// <summary>
    /// Each popup returns early and calls back here on close; since CheckPopupNoticeReward returns
    /// false, only the encouragement popup can come before the base notices.
    /// </summary>
    public override void CheckPopupNotice()
    {
        if (CheckPopupNoticeReward())
        {
            return;
        }
        if (CheckPopupEncouragement())
        {
            return;
        }

        base.CheckPopupNotice();
    }

    public bool CheckPopupNoticeReward()
    {
        return false;
    }

    public bool CheckPopupEncouragement()
    {
        if (_encourage)
        {
            return false;
        }
        // Set before the rank check so the question is settled once per visit even when no popup
        // is shown.
        _encourage = true;

        EventLeagueManager league = GameManager.eventLeagueManager;
        // One-based rank from the zero-based index; rank 1 gets no popup.
        int ranking = league.player.rankingIndex + 1;
        if (ranking < ENCOURAGE_RANKING)
        {
            return false;
        }

        string title = StringTable.instance.GetItem(
            StringTable.StringId.UIText_EventLeague_Title_Encouragement);
        string desc = StringTable.instance.GetItem(
            StringTable.StringId.UIText_EventLeague_Des_Encouragement);
        UIMessageBox.instance.Begin(CheckPopupNotice, null,
            title, desc, UIMessageBox.MessageType.OK);
        return true;
    }
}
