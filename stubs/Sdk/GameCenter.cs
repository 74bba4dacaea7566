// Stand-in for the Game Center plugin (GameCenterBinding, GameCenterManager): a local player, kept scores.
// Game Center exists on iOS only. There the local player (alias from the GAMECENTER_ALIAS
// environment variable, default "Player") is signed in, as on a device; the scores and achievements reported
// are kept in memory and logged, and the manager's events answer each request at once. Leaderboard
// views open and close at once. The player has no friends.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope
{
	AllTime
}

public class GameCenterPlayer
{
}

public class GameCenterScore
{
	public string category;
	public int value;

	public override string ToString()
	{
		return string.Format("GameCenterScore {0} = {1}", category, value);
	}
}

public class GameCenterAchievement
{
	public string identifier;
	public int percentComplete;
}

/// <summary>The plugin's event side: the native code reports through these events.</summary>
public class GameCenterManager : MonoBehaviour
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action playerLoggedOut;
	public static event Action<List<GameCenterPlayer>> playerDataLoaded;
	public static event Action<List<GameCenterScore>> scoresForPlayerIdLoaded;
	public static event Action<string> retrieveScoresForPlayerIdFailed;
	public static event Action<string> reportScoreFinished;
	public static event Action<string> reportScoreFailed;
	public static event Action<string> reportAchievementFinished;
	public static event Action<string> reportAchievementFailed;
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;
	public static event Action<string> loadAchievementsFailed;

	internal static void OnAuthenticated() { if (playerAuthenticated != null) playerAuthenticated(); }
	internal static void OnPlayerData(List<GameCenterPlayer> players) { if (playerDataLoaded != null) playerDataLoaded(players); }
	internal static void OnScoresForPlayerId(List<GameCenterScore> scores) { if (scoresForPlayerIdLoaded != null) scoresForPlayerIdLoaded(scores); }
	internal static void OnScoreReported(string category) { if (reportScoreFinished != null) reportScoreFinished(category); }
	internal static void OnAchievementReported(string identifier) { if (reportAchievementFinished != null) reportAchievementFinished(identifier); }
	internal static void OnAchievements(List<GameCenterAchievement> list) { if (achievementsLoaded != null) achievementsLoaded(list); }
}

/// <summary>The plugin's call side.</summary>
public class GameCenterBinding
{
	static bool _authenticated = true;
	static readonly Dictionary<string, List<int>> _scores = new Dictionary<string, List<int>>();
	static readonly Dictionary<string, int> _achievements = new Dictionary<string, int>();

	static string alias
	{
		get
		{
			string name = Environment.GetEnvironmentVariable("GAMECENTER_ALIAS");
			return string.IsNullOrEmpty(name) ? "Player" : name;
		}
	}

	static void Log(string text)
	{
		Debug.Log("[GameCenter] " + text);
	}

	public static bool isGameCenterAvailable()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isPlayerAuthenticated()
	{
		return isGameCenterAvailable() && _authenticated;
	}

	public static string playerIdentifier()
	{
		return isPlayerAuthenticated() ? "G:" + alias : string.Empty;
	}

	public static void authenticateLocalPlayer()
	{
		if (!isGameCenterAvailable())
			return;
		_authenticated = true;
		Log("local player " + alias + " signed in");
		GameCenterManager.OnAuthenticated();
	}

	public static void retrieveFriends()
	{
		if (isPlayerAuthenticated())
			GameCenterManager.OnPlayerData(new List<GameCenterPlayer>());
	}

	public static void reportScore(int score, string identifier)
	{
		if (!isPlayerAuthenticated())
			return;
		List<int> list;
		if (!_scores.TryGetValue(identifier, out list))
			_scores[identifier] = list = new List<int>();
		list.Add(score);
		Log(string.Format("score {0} submitted to {1}", score, identifier));
		GameCenterManager.OnScoreReported(identifier);
	}

	/// <summary>Answers with the player's best (highest) kept score on that leaderboard, if any.</summary>
	public static void retrieveScoresForPlayerId(string playerIdentifier, string leaderboardId)
	{
		if (!isPlayerAuthenticated())
			return;
		List<GameCenterScore> result = new List<GameCenterScore>();
		List<int> list;
		if (_scores.TryGetValue(leaderboardId, out list) && list.Count > 0)
		{
			int best = list[0];
			foreach (int s in list)
				best = Math.Max(best, s);
			result.Add(new GameCenterScore { category = leaderboardId, value = best });
		}
		GameCenterManager.OnScoresForPlayerId(result);
	}

	public static void retrieveScores(bool friendsOnly, GameCenterLeaderboardTimeScope timeScope, int start, int end, string leaderboardId)
	{
		Log(string.Format("scores {0}-{1} of {2} requested", start, end, leaderboardId));
	}

	public static void reportAchievement(string identifier, int percentComplete)
	{
		if (!isPlayerAuthenticated())
			return;
		_achievements[identifier] = percentComplete;
		Log(string.Format("achievement {0} at {1}%", identifier, percentComplete));
		GameCenterManager.OnAchievementReported(identifier);
	}

	public static void getAchievements()
	{
		if (!isPlayerAuthenticated())
			return;
		List<GameCenterAchievement> list = new List<GameCenterAchievement>();
		foreach (KeyValuePair<string, int> a in _achievements)
			list.Add(new GameCenterAchievement { identifier = a.Key, percentComplete = a.Value });
		GameCenterManager.OnAchievements(list);
	}

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		Log("leaderboards shown and closed");
	}

	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId)
	{
		Log("leaderboard " + leaderboardId + " shown and closed");
	}
}
