/*
 * Queues leaderboard scores and achievements and sends them to Game Center through
 * GameCenterBinding, from one persistent component that outlives scene loads. Static entry points
 * put an item in the instance's pending collections and send it at once when the player is already
 * signed in. GameCenterManager callbacks, subscribed in Awake, remove confirmed items and send the
 * next one, so queued items go out one at a time and the queue drains after sign-in. Pending
 * achievements are written to PlayerPrefsX and read back in Start. Scores loaded for the player
 * are copied into SaveData, and the current GUI panel is told.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class GameCenterHelper : MonoBehaviour {
    public delegate void GamecenterEmptyEventHandler();
    /// <summary>
    /// Raised at the end of playerAuthenticated, after friend, achievement and score requests have
    /// started. It is null when nothing subscribed, which both raise sites check.
    /// </summary>
    public static GamecenterEmptyEventHandler sPlayerLoggedIn;
    public static GamecenterEmptyEventHandler sPlayerLoggedOut;


    /// <summary>
    /// PlayerPrefsX key under which SaveAchievements stores the pending achievement identifiers as
    /// a string array.
    /// </summary>
    protected static string KeyNameAchievement = "GameCenter/Achievements";
    protected static string KeyNameScoreName = "GameCenter/Leaderboard/Identifiers";
    protected static string KeyNameScoreValue = "GameCenter/Leaderboard/Scores";

    /// <summary>
    /// False until Awake has set the instance, so the static report methods return before they
    /// dereference instance.
    /// </summary>
    public static bool isGameCenterAvailable { get { return null != instance && GameCenterBinding.isGameCenterAvailable(); } }
    public static bool isAuthenticated { get { return GameCenterBinding.isPlayerAuthenticated(); } }
    /// <summary>
    /// Returns an empty string when Game Center is unavailable.
    /// </summary>
    public static string playerIdentifier { get { return isGameCenterAvailable ? GameCenterBinding.playerIdentifier() : string.Empty; } }
    /// <summary>
    /// Set by Authenticate and cleared by each of the three authentication callbacks, so a second
    /// authenticateLocalPlayer is not started while one is still pending.
    /// </summary>
    protected static bool _isAuthenticating;
    public static bool isAuthenticating { get { return _isAuthenticating; } }
    protected static int _numFriends;
    public static int numFriends { get { return _numFriends; } }

    /// <summary>
    /// Pending scores keyed by full leaderboard identifier, holding at most one score per
    /// leaderboard (see PushScore).
    /// </summary>
    protected Dictionary<string, int> _scoresToReport = new Dictionary<string, int>();
    /// <summary>
    /// Achievements sent or waiting to be sent but not yet confirmed; entries leave only on
    /// confirmation or when loaded as complete.
    /// </summary>
    protected HashSet<string> _achievementsToReport = new HashSet<string>();
    /// <summary>
    /// Achievements confirmed at 100 percent, either by a finished report or by achievementsLoaded.
    /// It is never written to PlayerPrefsX, so it starts empty on each launch.
    /// </summary>
    protected HashSet<string> _achievementsDone = new HashSet<string>();
    protected static GameCenterHelper _instance;
    public static GameCenterHelper instance { get { return _instance; } }

	/// <summary>
	/// Uses the same "bundleID.name" format as GetLeagueLeaderboardId; the result is compared with
	/// score.category in IsGravesScores and scoresForPlayerIdLoaded.
	/// </summary>
	public static string gravesIdentifier { get { return string.Format("{0}.{1}", Constants.bundleID, PubMode.leaderboardName); } }

    /// <summary>
    /// Start runs after Awake, so the instance exists when the saved queue is read.
    /// </summary>
    void Start() {
        LoadScores();
        LoadAchievements();
    }

	/// <summary>
	/// The first instance becomes the singleton and survives scene loads; any later copy destroys
	/// its own GameObject.
	/// </summary>
	void Awake () {
        if (null == instance) {
            _instance = this;
            DontDestroyOnLoad(this);
        }
		else {
            Destroy(gameObject);
        }

        GameCenterManager.playerAuthenticated += playerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate += playerFailedToAuthenticate;
        GameCenterManager.playerLoggedOut += playerLoggedOut;
        GameCenterManager.playerDataLoaded += playerDataLoaded;
        GameCenterManager.scoresForPlayerIdLoaded += scoresForPlayerIdLoaded;
        GameCenterManager.retrieveScoresForPlayerIdFailed += retrieveScoresForPlayerIdFailed;
        GameCenterManager.reportScoreFinished += reportScoreFinished;
        GameCenterManager.reportScoreFailed += reportScoreFailed;
        GameCenterManager.reportAchievementFailed += reportAchievementFailed;
        GameCenterManager.reportAchievementFinished += reportAchievementFinished;
        GameCenterManager.loadAchievementsFailed += loadAchievementsFailed;
        GameCenterManager.achievementsLoaded += achievementsLoaded;
	}
    /// <summary>
    /// Removes exactly the handlers Awake added, so the static GameCenterManager events stop
    /// calling this component once it is disabled.
    /// </summary>
    void OnDisable() {
        GameCenterManager.playerAuthenticated -= playerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate -= playerFailedToAuthenticate;
        GameCenterManager.playerLoggedOut -= playerLoggedOut;
        GameCenterManager.playerDataLoaded -= playerDataLoaded;
        GameCenterManager.scoresForPlayerIdLoaded -= scoresForPlayerIdLoaded;
        GameCenterManager.retrieveScoresForPlayerIdFailed -= retrieveScoresForPlayerIdFailed;
        GameCenterManager.reportScoreFinished -= reportScoreFinished;
        GameCenterManager.reportScoreFailed -= reportScoreFailed;
        GameCenterManager.reportAchievementFailed -= reportAchievementFailed;
        GameCenterManager.reportAchievementFinished -= reportAchievementFinished;
        GameCenterManager.loadAchievementsFailed -= loadAchievementsFailed;
        GameCenterManager.achievementsLoaded -= achievementsLoaded;
    }

    #region Connect, Authentication
    /// <summary>
    /// Checks run in order: iPhone player with Game Center available, no attempt already pending,
    /// not already signed in. The outcome arrives later in playerAuthenticated or
    /// playerFailedToAuthenticate.
    /// </summary>
    public static void Authenticate() {
		if (Application.platform != RuntimePlatform.IPhonePlayer || !GameCenterHelper.isGameCenterAvailable) {
            Debug.Log("[Unity] Gamecenter Unavailable");
			return;
		}

        if (GameCenterHelper.isAuthenticating) {
            Debug.Log("[Unity] isAuthenticating");
            return;
        }

        Debug.Log("[Unity] calling isAuthenticated...");
        if (GameCenterHelper.isAuthenticated) {
            Debug.Log("[Unity] Authenticated");
            return;
        }

        _isAuthenticating = true;
        Debug.Log("[Unity] calling authenticateLocalPlayer...");
        GameCenterBinding.authenticateLocalPlayer();            
	}

    /// <summary>
    /// Starts the follow-up requests: friends (answered in playerDataLoaded), achievements
    /// (answered in achievementsLoaded, which then drains the achievement queue), and this player's
    /// score on every leaderboard.
    /// </summary>
    void playerAuthenticated() {
        _isAuthenticating = false;
        GameCenterBinding.retrieveFriends();
        GameCenterBinding.getAchievements();
        RetrieveScoresForPlayerId();
        // Sends only the first queued score; reportScoreFinished sends each remaining one in turn.
        reportScore();

        if (null != sPlayerLoggedIn) { sPlayerLoggedIn(); }
        Debug.Log("playerAuthenticated");
    }

    private void playerFailedToAuthenticate(string error) {
        _isAuthenticating = false;
        Debug.Log("playerFailedToAuthenticate: " + error);
    }

    private void playerLoggedOut() {
        _isAuthenticating = false;
        if (null != sPlayerLoggedOut) { sPlayerLoggedOut(); }
        Debug.Log("playerLoggedOut");
    }
    #endregion

    #region Leaderboard
	/// <summary>
	/// A null or empty identifier opens the all-time view without naming a leaderboard. Otherwise
	/// an identifier X is sent as "bundleID.X".
	/// </summary>
	public static void ShowLeaderboard(string identifier) {
        if (Application.platform != RuntimePlatform.IPhonePlayer || !isGameCenterAvailable) { return; }
        if (string.IsNullOrEmpty(identifier)) {
            GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
        }
        else {
            GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, string.Format("{0}.{1}", Constants.bundleID, identifier));
        }

	}
    /// <summary>
    /// Index into Constants.instance.leagues; an index outside the array throws.
    /// </summary>
    public static string GetLeagueLeaderboardId(int index) {
        return GetLeagueLeaderboardId(Constants.instance.leagues[index].id);
    }
    public static string GetLeagueLeaderboardId(string leaderId) {
        string bundleID = Constants.bundleID;
        return string.Format("{0}.{1}", bundleID, leaderId);
    }

	/// <summary>
	/// Any nonzero result from RalratiaHelper.checkDevice skips the report. The score sent is the
	/// stored best from SaveData.GetLeagueBestMoney.
	/// </summary>
	public static void reportLeagueScore( int index ) {
		if (RalratiaHelper.checkDevice() != 0) {
			return;
		}

        string leagueID = Constants.instance.leagues[index].id;
        int score = SaveData.GetLeagueBestMoney(leagueID);
        reportLeagueScore(leagueID, score);
    }
    /// <summary>
    /// The checkDevice test is repeated here because this overload is public and can be called
    /// directly.
    /// </summary>
    public static void reportLeagueScore(string leagueID, int score) {
		if (RalratiaHelper.checkDevice() != 0) {
			return;
		}

        string identifier = GetLeagueLeaderboardId(leagueID);
        
        reportScore(score, identifier);
    }

	public static void ReportGravesScore(int score ) {
		if (RalratiaHelper.checkDevice() != 0) {
			return;
		}
		reportScore(score, gravesIdentifier);
	}
    /// <summary>
    /// Takes the first pending score without removing it. Removal waits for reportScoreFinished,
    /// and reportScoreFailed does nothing, so a failed score stays queued until the next call.
    /// </summary>
    protected void reportScore() {
        print(GameCenterHelper.isGameCenterAvailable + " / " + GameCenterHelper.isAuthenticated);
        if (!GameCenterHelper.isGameCenterAvailable || !GameCenterHelper.isAuthenticated) { return; }
        int score = 0;
        string identifier = string.Empty;
        if (!PopScore(out score, out identifier)) {
            return;
        }

        print("GameCenter_ReportScore : " + score + " / " + identifier);
        GameCenterBinding.reportScore(score, identifier);
    }
    /// <summary>
    /// Queues the score before the sign-in check, so a score reported while signed out is still
    /// sent after playerAuthenticated. When signed in it is also sent directly, even if PushScore
    /// dropped it as lower than a pending score: with 50 pending, a new 30 is not queued but is
    /// still sent.
    /// </summary>
    protected static void reportScore(System.Int32 score, string identifier) {
        if (!isGameCenterAvailable) {
            return;
        }
        instance.PushScore(score, identifier);
        
        if (!isAuthenticated) {
            return;
        }
        GameCenterBinding.reportScore(score, identifier);
    }
    /// <summary>
    /// Returns the first pair the dictionary enumerates, so which leaderboard goes first is not
    /// fixed. On an empty queue it returns false with 0 and an empty string.
    /// </summary>
    public bool PopScore(out int score, out string identifier ) {
        score = 0;
        identifier = string.Empty;
        if (null != _scoresToReport && 0 < _scoresToReport.Count ) {
            foreach (KeyValuePair<string, int> pair in _scoresToReport) {
                identifier = pair.Key;
                score = pair.Value;
                return true;
            }
        }
        return false;
    }
    public void PushScore(int score, string identifier) {
        // Null or empty identifiers are ignored.
        if (string.IsNullOrEmpty(identifier)) { return; }

        int currentScore = -1;
        if (_scoresToReport.TryGetValue(identifier, out currentScore)) {
            // Only a higher score replaces a pending one for the same leaderboard. With 50 pending,
            // a new 30 is dropped and a new 80 replaces it. An equal score is also dropped.
            if (currentScore >= score) { return; }
        }
        
        _scoresToReport[identifier] = (System.Int32)score;
        SaveScores();
    }

    /// <summary>
    /// Classifies the whole list by its first entry's category only.
    /// </summary>
    public static bool IsGravesScores(List<GameCenterScore> scores) {
        return (null != scores &&
                0 < scores.Count &&
                scores[0].category == gravesIdentifier);
    }
    public static bool RetrieveGravesScoresForPlayerId() {
        return RetrieveScoresForPlayerId(gravesIdentifier);
    }
    /// <summary>
    /// Sends one request for the graves leaderboard and one per league; each answer arrives through
    /// scoresForPlayerIdLoaded.
    /// </summary>
    protected void RetrieveScoresForPlayerId() {
        RetrieveGravesScoresForPlayerId();

        if (Constants.instance.leagues != null) {
            for (int i = 0; i < Constants.instance.leagues.Length; i++) {
                string leaderId = GetLeagueLeaderboardId(i);

                RetrieveScoresForPlayerId(leaderId);
            }
        }
    }
    /// <summary>
    /// True means the request was sent, not that scores arrived.
    /// </summary>
    public static bool RetrieveScoresForPlayerId(string leaderboardId) {
        if (!GameCenterHelper.isGameCenterAvailable || !GameCenterHelper.isAuthenticated) { return false; }
        GameCenterBinding.retrieveScoresForPlayerId(playerIdentifier, leaderboardId);

        return true;
    }
    public static bool RetrieveGravesScores(bool friendsOnly, System.Int32 numShow) {
        return RetrieveScores(friendsOnly, numShow, gravesIdentifier);
    }
    public static bool RetrieveScores(bool friendsOnly, System.Int32 numShow, string leaderboardId) {
        if (!GameCenterHelper.isGameCenterAvailable || !GameCenterHelper.isAuthenticated) { return false; }
        // Requests the range from 1 to numShow + 1; with numShow 10 the range is 1 to 11.
        GameCenterBinding.retrieveScores(friendsOnly, GameCenterLeaderboardTimeScope.AllTime, 1, numShow + 1, leaderboardId);

        return true;
    }

    private void playerDataLoaded(List<GameCenterPlayer> players) {
        if (null == players) { return; }
        
        // A null list leaves the previous count.
        _numFriends = players.Count;
    }

    /// <summary>
    /// Strips "bundleID." from each category. The graves score is matched against the full
    /// identifier. Any other category containing "League" is saved under its stripped name, so
    /// "bundleID.X" is stored as X, the league id GetLeagueLeaderboardId prefixed. All other
    /// categories are ignored.
    /// </summary>
    private void scoresForPlayerIdLoaded(List<GameCenterScore> scores) {
        string bundleID = Constants.bundleID + ".";
        string LeagueKey = "League";
		string gravesKey = gravesIdentifier;
        foreach (GameCenterScore score in scores) {
            Debug.Log( score.ToString() );
            string category = score.category.Replace(bundleID, string.Empty);
            if (score.category == gravesKey) {
                SaveData.SetGravesBestScore(score.value);
            } else if (category.Contains(LeagueKey)) {
                SaveData.SetLeagueBestMoney(category, score.value);
                Debug.Log(string.Format("{0} : {1}", category, score.value));
            }
        }
        // The panel is told once per list, after every entry is handled, even when the list is
        // empty.
        GUIEventHandler.instance.BroadcastMessageToCurrentPanel("OnGameCenterPlayerScoreLoaded");
    }
    
    private void retrieveScoresForPlayerIdFailed(string error) {
    }

    /// <summary>
    /// The category must equal the identifier that was queued for the entry to be removed. The
    /// reportScore call then sends the next pending score, so the chain stops when PopScore returns
    /// false.
    /// </summary>
    private void reportScoreFinished(string category) {
        if (_scoresToReport.ContainsKey(category)) {
            _scoresToReport.Remove(category);
            SaveScores();
        }
        reportScore();
    }

    private void reportScoreFailed(string error) {
    }

    private void SaveScores() {
    }

    private void LoadScores() {
    }

    #endregion

    #region Leaderboard, Achievements
    /// <summary>
    /// The name is prefixed with the bundle ID before the done and queue checks. Because
    /// _achievementsDone starts empty, completed achievements are recognised only after
    /// achievementsLoaded or a finished report.
    /// </summary>
    public static void reportAchievement( string name ) {
        string identifier = string.Format("{0}.{1}", Constants.bundleID, name);

        // instance is touched only when availability is true, and availability is true only with
        // an instance set.
        if (!GameCenterHelper.isGameCenterAvailable || instance.IsAchievementDone(identifier)) { return; }
        
        instance.PushAchievement(identifier);
        
        if (!GameCenterHelper.isAuthenticated) { return; }
        GameCenterBinding.reportAchievement(identifier, 100);
    }
    

	/// <summary>
	/// Sends the first queued achievement, which stays queued until reportAchievementFinished.
	/// </summary>
	protected void reportAchievement() {
        if (!isGameCenterAvailable || !GameCenterHelper.isAuthenticated) { return; }
        string identifier = PopAchievement();
        if (string.IsNullOrEmpty(identifier)) { return; }
        
        GameCenterBinding.reportAchievement(identifier, 100);
    }

    public bool IsAchievementDone(string identifier) {
        return _achievementsDone.Contains(identifier);
    }

    
    /// <summary>
    /// Duplicates return early, so SaveAchievements runs only when the set grows.
    /// </summary>
    public void PushAchievement(string identifier) {
        if (string.IsNullOrEmpty(identifier) ||
            _achievementsToReport.Contains(identifier)) { return; }

        _achievementsToReport.Add(identifier);
        SaveAchievements();
    }
    /// <summary>
    /// HashSet order is not fixed; the empty string on an empty queue is what reportAchievement()
    /// treats as nothing to send.
    /// </summary>
    public string PopAchievement() {
        if (0 < _achievementsToReport.Count) {
			foreach( string identifier in _achievementsToReport ) {
				return identifier;
			}
        }
        return string.Empty;
    }

    /// <summary>
    /// Entries below 100 percent are skipped. Complete ones move from the queue to the done set,
    /// and then the next pending achievement is sent.
    /// </summary>
    private void achievementsLoaded(List<GameCenterAchievement> achievements) {
        foreach (var achievement in achievements) {
            if (100 > achievement.percentComplete) { continue;  }
            if (_achievementsToReport.Contains(achievement.identifier)) {
                _achievementsToReport.Remove(achievement.identifier);
            }
            if (!_achievementsDone.Contains(achievement.identifier)) {
                _achievementsDone.Add(achievement.identifier);
            }
        }

        reportAchievement();
    }
    
    private void loadAchievementsFailed(string error) {
    }

    /// <summary>
    /// Moves the identifier from pending to done, saves the shrunken queue, and sends the next; the
    /// chain ends when PopAchievement returns empty.
    /// </summary>
    private void reportAchievementFinished(string identifier) {
        if (_achievementsToReport.Contains(identifier)) {
            _achievementsToReport.Remove(identifier);
        }
        if (!_achievementsDone.Contains(identifier)) {
            _achievementsDone.Add(identifier);
        }
        SaveAchievements();

        reportAchievement();
    }

    private void reportAchievementFailed(string error) {
    }

    /// <summary>
    /// Copies the set into an array in enumeration order; an empty set stores an empty array.
    /// </summary>
    private void SaveAchievements() {
        int i = 0;
        System.String[] identifiers = new String[_achievementsToReport.Count];
        foreach (string identifier in _achievementsToReport) {
            identifiers[i++] = identifier;
        }
        PlayerPrefsX.SetStringArray(KeyNameAchievement, identifiers);
    }

    /// <summary>
    /// Clears the queue before reading, so a null or empty stored array leaves it empty.
    /// Identifiers already done or already queued are skipped.
    /// </summary>
    private void LoadAchievements() {
        string[] identifiers = PlayerPrefsX.GetStringArray(KeyNameAchievement);
        _achievementsToReport.Clear();

        if (null == identifiers || 0 == identifiers.Length) { return; }
        foreach (string identifier in identifiers) {
            if (_achievementsDone.Contains(identifier)) { continue; }
            if (_achievementsToReport.Contains(identifier)) { continue; }
            _achievementsToReport.Add(identifier);
        }
    }
    #endregion
}
