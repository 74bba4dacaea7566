// Stand-in for the maker's CologHelper (game-play analytics): each event is a "[Colog] ..." log line.
using System;
using UnityEngine;

public static class CologHelper
{
	static void Log(string text)
	{
		Debug.Log("[Colog] " + text);
	}

	public static void OnGameStart(Enum modeID) { Log("GameStart mode=" + modeID); }

	public static void OnGameEnd() { Log("GameEnd"); }

	public static void OnGameResult(string enemyName, bool wonMatch, bool wonKO)
	{
		Log(string.Format("GameResult enemy={0} won={1} ko={2}", enemyName, wonMatch, wonKO));
	}

	public static void OnArcadeClear(string boxerName, int grade)
	{
		Log(string.Format("ArcadeClear boxer={0} grade={1}", boxerName, grade));
	}

	public static void OnEndLeague(string leagueID, int ranking, int round, int leaveCount, bool abandoned)
	{
		Log(string.Format("EndLeague league={0} ranking={1} round={2} leaves={3} abandoned={4}", leagueID, ranking, round, leaveCount, abandoned));
	}

	public static void OnLevelUp(bool bought) { Log("LevelUp bought=" + bought); }

	public static void OnBuyItem(string referenceName) { Log("BuyItem item=" + referenceName); }

	public static void OnBuySkill(string name, int level)
	{
		Log(string.Format("BuySkill skill={0} level={1}", name, level));
	}
}
