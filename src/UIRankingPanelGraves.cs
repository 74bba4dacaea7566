/*
 * Shows an online leaderboard in a scroll list with two tabs, one for all players and one for
 * friends. Enabling the panel or switching tab sends a score request through NetEventHandler,
 * limited to one every three seconds per category. The scoresLoaded event fills a per-category
 * score cache and the player's own rank and score, then rebuilds the list. Update also rebuilds
 * the list once after the panel is enabled, using the dirty flag. The score arrays are sized in
 * Awake, so the accessors need Awake to have run with rankingObjects set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRankingPanelGraves : UIPanel {
    public GameObject barPlayer;
    public GameObject rankingPlayer;
    public GameObject rankingObjects;
    public GameObject myRankingObjects;
    public UIScrollList _listView;

    protected RankingItems rankingPlayerItem;
    protected RankingItems[] rankingItems;
    /// <summary>
    /// Minimum number of seconds between two requests for the same category.
    /// </summary>
    protected static readonly float UPDATE_INTERVAL_TIME = 3.0f;

    public enum eLoadingState {
        IDLE = 0,
        LOADING_SCORES,
        LOADING_USER_SCORE,
        LOADING_FRIEND_SCORES,
    }

    public enum eRankingCategory {
        INVALID = 0,
        RADIO_ALL,
        RADIO_FRIENDS,

        RANKING_CATEGORY_COUNT
    }

    public UISpriteTextStateToggleBtn[] _tabButtons;

    /// <summary>
    /// Set in OnEnable and consumed by the next Update after the panel has started.
    /// </summary>
    protected bool dirty;
    protected bool isTopRankAll;
    protected bool isTopRankFriends;

    protected bool friendsOnly = true;

    protected int rankIndexAll = -1;
    protected int rankIndexFriends = -1;

    protected eRankingCategory _curTab;

    protected int curBarIndex = -1;

    protected eLoadingState loadingState;
    protected eRankingCategory lastRequestCategory;
    protected float lastRequestTime;

    protected List<RankingScore>[] rankingScores;
    protected RankingScore[] playerRankingScores;

    protected List<RankingScore> loadingScores = new List<RankingScore>();

    public int MaxNameLength = 8; // effective name length

    protected int _loadCount = 30;

    public eRankingCategory curTab {
        get { return _curTab; }
        set {
            _curTab = value;
            UpdateTabButtonState();
        }
    }

    /// <summary>
    /// Categories map to array slots by subtracting one: RADIO_ALL is slot 0, RADIO_FRIENDS is slot
    /// 1, and INVALID gives -1, which returns null.
    /// </summary>
    protected RankingScore GetPlayerRankingScore(eRankingCategory category) {
        int index = (int)category - 1;
        if (0 <= index && index < playerRankingScores.Length) {
            return playerRankingScores[index];
        }
        return null;
    }

    protected void SetPlayerRankingScore(int rank, long value, eRankingCategory category) {
        int index = (int)category - 1;
        if (0 <= index && index < playerRankingScores.Length) {
            // Stores a new score under the saved player name, flagged as the player's own entry.
            playerRankingScores[index] = new RankingScore(SaveData.GetPlayerName(), rank, value, true);
        }
    }

    protected List<RankingScore> GetRankingScores(eRankingCategory category) {
        int index = (int)category - 1;
        if (0 <= index && index < rankingScores.Length) {
            return rankingScores[index];
        }
        return null;
    }

    protected void SetRankingScores(List<RankingScore> scores, eLoadingState state) {
        // The loading state picks the slot. Only LOADING_FRIEND_SCORES maps to friends; any other
        // state, IDLE included, maps to all.
        eRankingCategory category = eRankingCategory.INVALID;
        switch (state) {
            case eLoadingState.LOADING_FRIEND_SCORES:
                category = eRankingCategory.RADIO_FRIENDS;
                break;
            default:
                category = eRankingCategory.RADIO_ALL;
                break;
        }
        int index = (int)category - 1;
        if (0 <= index && index < rankingScores.Length) {
            // The cached list is emptied even when no new scores are passed, so an empty result
            // clears that tab.
            rankingScores[index].Clear();
            if (null != scores && 0 < scores.Count) {
                rankingScores[index].AddRange(scores);
            }
        }
    }
    protected override void Init(){
        base.Init();
        AddNetEventListener();
    }
    void Awake() {
        if (null == rankingObjects) {
            return;
        }

        // RANKING_CATEGORY_COUNT also counts INVALID, so subtracting one gives two slots, one per
        // real tab.
        int tabCount = (int)eRankingCategory.RANKING_CATEGORY_COUNT - 1;
        rankingScores = new List<RankingScore>[tabCount];
        playerRankingScores = new RankingScore[tabCount];
        for (int index = 0; index < tabCount; ++index) {
            rankingScores[index] = new List<RankingScore>();
        }

        if (null != rankingPlayer) { rankingPlayerItem = new RankingItems(rankingPlayer); }
    }

    void OnDestroy() {
        RemoveNetEventListener();
    }

    protected void AddNetEventListener() {
        NetEventHandler.scoresLoaded += OnSuccessRequestRankingScores;
        NetEventHandler.scoresRetrieveFailed += OnFailReqestRankingScores;
    }

    protected void RemoveNetEventListener() {
        NetEventHandler.scoresLoaded -= OnSuccessRequestRankingScores;
        NetEventHandler.scoresRetrieveFailed -= OnFailReqestRankingScores;
    }

    public void UpdateTabButtonState() {
        foreach (UISpriteTextStateToggleBtn button in _tabButtons) {
            button.SetToggleState((int)(UISpriteTextStateToggleBtn.eStateIndex.Off));
        }

        // Clamping keeps the index inside the button array, so INVALID, at -1, lights the first
        // button.
        int index = Mathf.Clamp((int)curTab - 1, 0, _tabButtons.Length - 1);
        _tabButtons[index].SetToggleState((int)(UISpriteTextStateToggleBtn.eStateIndex.On));
    }

    public void Reset() {
        loadingScores.Clear();
        _listView.ClearList(true);
    }

    protected string GetDisplayableString(string src) {
        if (string.IsNullOrEmpty(src)) {
            return string.Empty;
        }
        return GUIEventHandler.AdjustTextMaxLength(src, MaxNameLength);
    }

    void Update() {
        if (!m_started) {
            return;
        }
        if (dirty == true) {
            UpdateRankingUI();
            dirty = false;
        }
    }

    private void UpdateRanking(eRankingCategory category) {
        // A repeat request for the same category within three seconds is dropped. For example, a
        // request at 10.0 s blocks another one until 13.0 s.
        if (lastRequestCategory == category && Time.time - lastRequestTime < UPDATE_INTERVAL_TIME) {
            return;
        }
        loadingState = eLoadingState.LOADING_SCORES;
        NetEventHandler.instance.RequestRankingScores(PubMode.leaderboardName, SaveData.GetGravesBestScore());
        lastRequestCategory = category;
        lastRequestTime = Time.time;
    }

    void OnDisable() {
        _listView.ClearList(true);
    }

    public void UpdateRankingUI() {
        // A list that is already filled is left as it is; callers clear it first to force a
        // rebuild.
        if (_listView.Count > 0) {
            return;
        }
        List<RankingScore> scores = GetRankingScores(curTab);
        if (null == scores || scores.Count == 0) {
            Reset();
            return;
        }

        // Other players' rows alternate the half-transparent flag. The player's own row resets it
        // to false, so the next other row starts opaque again.
        bool bHalfTransparent = false;
        foreach (RankingScore s in scores) {
            if (s.isPlayer) {
                RankListItem item = (RankListItem)_listView.CreateItem(myRankingObjects);
                item.SetItemData(s, true);
                bHalfTransparent = false;
            } else {
                RankListItem item = (RankListItem)_listView.CreateItem(rankingObjects);
                item.SetItemData(s, bHalfTransparent);
                bHalfTransparent = !bHalfTransparent;
            }
        }
        // The separate player bar is refreshed from the cached player score for the current tab.
        UpdatePlayerRanking();
    }

    public void UpdatePlayerRanking() {
        RankingScore score = GetPlayerRankingScore(curTab);
        UpdatePlayerRanking(score);
    }

    protected void UpdatePlayerRanking(RankingScore s) {
        if (null == rankingPlayerItem) { return; }
        rankingPlayerItem.name.Text = SaveData.GetPlayerName();
        if (s != null) {
            rankingPlayerItem.rank.Text = s.rankText;
            rankingPlayerItem.score.Text = s.scoreText;
        } else {
            // Without a cached score, the rank and the score both show a question mark.
            rankingPlayerItem.score.Text = "?";
            rankingPlayerItem.rank.Text = "?";
        }
    }

    void OnEnable() {
        dirty = true;
        // The first enable, with no tab chosen yet, defaults to the all-players tab.
        if (eRankingCategory.INVALID == curTab) {
            curTab = eRankingCategory.RADIO_ALL;
        }
        UpdateRanking(curTab);
    }

    public void OnTabFriends() {
        curTab = eRankingCategory.RADIO_FRIENDS;
        // Clearing first lets UpdateRankingUI rebuild from cached scores right away, before the
        // new request returns.
        _listView.ClearList(true);
        UpdateRankingUI();
        UpdateRanking(curTab);
    }

    public void OnTabAll() {
        curTab = eRankingCategory.RADIO_ALL;
        _listView.ClearList(true);
        UpdateRankingUI();
        UpdateRanking(curTab);
    }

    void OnShopBtnDown() {
        GUIEventHandler.instance.GotoStore();
    }

    void OnBackBtnDown() {
        GUIEventHandler.instance.GotoMainMenu();
    }

    void OnStartBtnDown() {
        GameManager.instance.curGameMode.OnMatchStart();
    }

    private void OnSuccessRequestRankingScores(NetEventHandler.RankListRoot scores) {
        // The state is set to IDLE before SetRankingScores runs, so loaded scores are always
        // stored in the all-players slot.
        loadingState = eLoadingState.IDLE;
        loadingScores.Clear();
        _listView.ClearList(true);

        foreach (NetEventHandler.Rank rank in scores._rankList) {
            // An entry is marked as the player when its rank equals the rank returned for the
            // player.
            loadingScores.Add(new RankingScore(rank._name, rank._rank, rank._score, scores._rank == rank._rank));
        }
        SetPlayerRankingScore(scores._rank, scores._score, eRankingCategory.RADIO_ALL);

        // With no entries, the cache keeps its earlier scores while the list stays cleared.
        if (0 < loadingScores.Count) {
            SetRankingScores(loadingScores, loadingState);
            UpdateRankingUI();
        }
    }

    /// <summary>
    /// On failure the pending scores are dropped, and the cache and the list keep their current
    /// contents.
    /// </summary>
    private void OnFailReqestRankingScores(string error) {
        loadingState = eLoadingState.IDLE;
        loadingScores.Clear();
    }

    private void retrieveScoresFailed(string error) {
        loadingState = eLoadingState.IDLE;
    }

    private void retrieveScoresForPlayerIdFailed(string error) {
        OnScoreLoadingDone();
    }

    /// <summary>
    /// Stores any pending scores in the slot chosen by the current loading state, then records that
    /// category as the last requested one before returning to IDLE.
    /// </summary>
    private void OnScoreLoadingDone() {
        if (0 < loadingScores.Count) {
            SetRankingScores(loadingScores, loadingState);
            UpdateRankingUI();
        }
        switch (loadingState) {
            case eLoadingState.LOADING_FRIEND_SCORES:
                lastRequestCategory = eRankingCategory.RADIO_FRIENDS;
                break;
            default:
                lastRequestCategory = eRankingCategory.RADIO_ALL;
                break;
        }
        loadingState = eLoadingState.IDLE;
    }
}
