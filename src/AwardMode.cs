/*
 * Stages the award ceremony after a league ends. On selection it spawns extra boxer instances and
 * puts the top three finishers, plus the player if ranked lower, into ranking slots. Each is
 * dressed in award items and plays a per-slot animation, then scene and UI effects are picked by
 * the player's ranking. CheckPopupNotice chains item-unlock and encouragement popups, each
 * re-entering it when closed, before the base notices and the one-time league reward. Leaving the
 * mode destroys everything spawned, restores the player's saved outfit if changed, and clears the
 * slots. InitExtraInstance must run before InitBoxers, which uses the instances it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class AwardMode : GameMode
{
    /// <summary>
    /// Number of podium slots filled from the league table; rankings are zero-based indices 0 to 2.
    /// </summary>
    private const int AWARD_RANKING = 3;
    /// <summary>
    /// Podium slots plus one extra slot, index 3, which holds the player when ranked below the
    /// podium.
    /// </summary>
    private const int AWARD_BOXER_NUM = 4;
    /// <summary>
    /// Compared against the one-based rank, so only second place and below trigger the
    /// encouragement popup.
    /// </summary>
    private const int ENCOURAGE_RANKING = 2;

    [System.Serializable]
    public class AwardItems
    {
        public int[] _ID; // item id array
    }

    /// <summary>
    /// Set when InitBoxers redresses the player in reward items; Reset uses it to restore the saved
    /// outfit.
    /// </summary>
    protected bool _changed = false;
    /// <summary>
    /// Limits the encouragement popup to at most one per visit; cleared in OnSelected.
    /// </summary>
    protected bool _encourage = false;
    /// <summary>
    /// Keeps WinningReward to a single grant even though popup callbacks re-enter CheckPopupNotice
    /// several times.
    /// </summary>
    protected bool _isRewarded = false;

    public AnimationClip[] _awardAnim = null;
    public GameObject NextBtn = null;
    public GameObject GetItemBtn = null;

    protected GameObject _nextPanelInstance = null;

    /// <summary>
    /// Indexed by ranking slot; an entry stays null when the league has no entry for that ranking.
    /// </summary>
    protected Athlete[] _boxers = new Athlete[AWARD_BOXER_NUM];
    public AwardItems[] _awardItems = new AwardItems[AWARD_BOXER_NUM];
    public GameObject[] _uiEffect = new GameObject[AWARD_BOXER_NUM];
    public GameObject[] _sceneEffect = new GameObject[AWARD_BOXER_NUM];

    /// <summary>
    /// Spare athletes for podium rivals beyond the shared enemy; at most two are needed.
    /// </summary>
    protected Athlete[] extraInstance = new Athlete[2];
    protected List<GameObject> _effects = new List<GameObject>();

    // Belts ID which are one slot
    static private int[] belts = new int[]
    {
        51, 52, 247, 248, 249, 250,// original belts
    };
    /// <summary>
    /// Lookup set of belt IDs so WearRewardItems can strip every belt when a reward includes one.
    /// </summary>
    static private HashSet<int> setBeltItems = new HashSet<int>(belts);

    public AwardMode()
        : base()
    {
        _modeID = GameModeID.AWARD;
    }

    public override bool pausable
    {
        get { return false; }
    }

    public void Start()
    {
    }

    public override void OnBackButton()
    {
    }

    /// <summary>
    /// Returns the scene object of the boxer in the given ranking slot, or null when the slot is
    /// past the end or empty.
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
    /// OnGameOver runs first so the league manager is told the awarding ended before the menu mode
    /// takes over.
    /// </summary>
    public override void OnResultNext()
    {
        OnGameOver();
        GameManager.instance.ChangeMode(GameModeID.MENU);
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
    /// Only the extra instances are destroyed; the shared player and enemy are just dropped from
    /// the slots.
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

        GameManager.leagueManager.OnAwardingEnd();
    }

    public override void DoCeremony()
    {
    }
    public override void DoProvoke()
    {
    }

    private void InitExtraInstance()
    {
        LeagueManager league = GameManager.leagueManager;
        int winningRanking = league.player.rankingIndex;
        // The player fills one podium slot when in the top three, leaving two rivals for the enemy
        // and one extra; otherwise three rivals need the enemy plus two extras. Example:
        // rankingIndex 1 gives 1, rankingIndex 5 gives 2.
        int instanceNum = winningRanking < AWARD_RANKING ? 1 : 2;
        GameObject asset = GameManager.instance._enemyPrefab;

        for (int i = 0; i < instanceNum; ++i)
        {
            GameObject go = (GameObject)GameObject.Instantiate(asset);
            extraInstance[i] = go.GetComponent(typeof(Athlete)) as Athlete;
        }
    }

    /// <summary>
    /// Merges reward items onto worn items as a set, so duplicates collapse and the result order is
    /// not defined. If either side is null or empty, the other array is returned unchanged. A belt
    /// among the rewards first removes every known belt, e.g. wearings {10, 51} with rewards {52}
    /// gives {10, 52}.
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
            if (setBeltItems.Contains(id))
            {
                // remove all original belts
                foreach (int rank in setBeltItems)
                {
                    set.Remove(rank);
                }
                break;
            }
        }
        foreach (int id in rewards)
        {
            set.Add(id);
        }

        int[] finalItems = new int[set.Count];
        set.CopyTo(finalItems);
        return finalItems;
    }

    /// <summary>
    /// Fills slots 0 to 2 by ranking, taking rivals in order from the enemy and then
    /// extraInstance[0] and [1], and dresses each one in that slot's award items.
    /// </summary>
    private void InitBoxers()
    {
        LeagueManager league = GameManager.leagueManager;
        int extraIndex = 0;
        int[] items = null;

        // init player
        GameManager.instance.player.Relax(true);
        GameManager.instance.enemy.Relax(true);

        for (int i = 0; i < AWARD_RANKING; ++i)
        {
            int[] rewards = null;
            if (i < _awardItems.Length)
            {
                rewards = _awardItems[i]._ID;
            }

            // First of all, add league reward items
            if (i == 0)
            {
                // League reward items are merged onto the first-place items, so a league belt
                // replaces any belt in the configured first-place set.
                rewards = WearRewardItems(rewards, league.rewardItems);
            }

            if (i == league.player.rankingIndex)
            {
                _boxers[i] = GameManager.instance.player;
                if (0 < rewards.Length)
                {
                    // The player keeps the saved outfit plus the rewards; _changed lets Reset undo
                    // this when the mode is left.
                    items = WearRewardItems(SaveData.GetWearingItems(), rewards);
                    ShopData.instance.DressUp(GameManager.instance.player, items);
                    _changed = true;
                }
            }
            else
            {
                LeagueEntry entry = league.GetEntryByRanking(i);
                if (null == entry) continue;

                BoxerData boxerData = GameManager.theAssociation.GetBoxer(entry.name);
                // The first rival reuses the shared enemy; later rivals take the extra instances
                // in order.
                Athlete asset = extraIndex == 0 ? GameManager.instance.enemy : extraInstance[extraIndex - 1];
                asset.name = entry.name;

                items = null != boxerData ? boxerData.items : null;
                if (0 < rewards.Length)
                {
                    items = WearRewardItems(items, rewards);
                }
                string faceFileName = null != boxerData ? boxerData.faceFileName : string.Empty;

                ShopData.instance.DressUp(asset, items, faceFileName);
                asset.Show(true);
                _boxers[i] = asset;

                ++extraIndex;
            }
        }

        // For record
        if (league.player.rankingIndex + 1 > AWARD_RANKING)
        {
            // Slot 3 holds the player when ranked fourth or lower, e.g. rankingIndex 3 gives rank
            // 4, which exceeds 3.
            _boxers[AWARD_RANKING] = GameManager.instance.player;
        }

        int boxerIndex = 0;
        foreach (Athlete boxer in _boxers)
        {
            // Animation clips are matched to slots by index; slots past the end of the clip array
            // play nothing.
            if (null != boxer && boxerIndex < _awardAnim.Length)
            {
                boxer.PlayAnim(_awardAnim[boxerIndex].name);
            }
            ++boxerIndex;
        }
    }

    private void CreateEffect()
    {
        LeagueManager league = GameManager.leagueManager;
        // Clamped to 3 so all rankings below the podium share the slot 3 effects, e.g.
        // rankingIndex 7 uses 3.
        int playerRanking = Mathf.Min(league.player.rankingIndex, AWARD_RANKING);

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

    /// <summary>
    /// Order matters: flags are reset, instances created, and boxers placed before effects spawn.
    /// _itemUnlocked comes from the league, so the reward popup shows only when items were won.
    /// </summary>
    public override void OnSelected()
    {
        _encourage = false;
        InitExtraInstance();
        InitBoxers();
        CreateEffect();

        _isRewarded = false;

        LeagueManager league = GameManager.leagueManager;
        _itemUnlocked = league.isWinningItems;

        UIPanelManager.instance.Dismiss();
    }

    public override void ShowResultNextPanel()
    {
        base.ShowResultNextPanel();

        ShowHideUI();
    }


    /// <summary>
    /// Always passes true, so the retry button is hidden whatever hide says.
    /// </summary>
    public override void ShowHideRetryButton(UIButton btn, bool hide)
    {
        base.ShowHideRetryButton(btn, true);
    }

    /// <summary>
    /// Each popup returns early and calls back into this method on close, so notices appear one at
    /// a time: item unlock, then encouragement, then base notices and the reward.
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

        // 포상탭에서 리워드 지급
        if (!_isRewarded)
        {
            GameManager.leagueManager.WinningReward();
            _isRewarded = true;
        }
    }

    public bool CheckPopupNoticeReward()
    {
        if (_itemUnlocked)
        {
            // Cleared before the popup opens so the callback into CheckPopupNotice moves on to the
            // next notice.
            _itemUnlocked = false;

            UIPopupLeagueAward.instance.Begin(this, "CheckPopupNotice",
                GameManager.leagueManager.rewardItems);
            return true;
        }
        return false;
    }

    public bool CheckPopupEncouragement()
    {
        if (_encourage)
        {
            return false;
        }
        _encourage = true;

        LeagueManager league = GameManager.leagueManager;
        // rankingIndex is zero-based, so adding one gives the shown rank; a champion at index 0
        // has rank 1 and gets no popup.
        int ranking = league.player.rankingIndex + 1;
        if (ranking < ENCOURAGE_RANKING)
        {
            return false;
        }

        string title = StringTable.instance.GetItem(
            StringTable.StringId.UIText_Pop_Title_Encouragement);
        string desc = StringTable.instance.GetItem(
            StringTable.StringId.UIText_Pop_Des_Encouragement);
        UIMessageBox.instance.Begin(CheckPopupNotice, null,
            title, desc, UIMessageBox.MessageType.OK);
        return true;
    }
}
