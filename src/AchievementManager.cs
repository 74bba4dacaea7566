using System;
using System.Collections.Generic;

/// <summary>
/// Checks the achievement table against the saved records after each event that can move them,
/// grants the reward of each newly completed achievement and queues it for the complete popup.
/// </summary>
public class AchievementManager
{
	protected Queue<AchievementData> _completes = new Queue<AchievementData>();
	protected int _numTotalCompletes = 0;

	/// <summary>
	/// Completed achievements waiting for their popup.
	/// </summary>
	public int numCompletes { get { return _completes.Count; } }

	/// <summary>
	/// Achievements completed so far, counted at Start and on each completion.
	/// </summary>
	public int numTotalCompletes { get { return _numTotalCompletes; } }

	protected AchievementData[] table
	{
		get { return (null == Constants.instance || null == Constants.instance.achievements) ? new AchievementData[0] : Constants.instance.achievements; }
	}

	public void Start()
	{
		_completes.Clear();
		_numTotalCompletes = GetNumCompleteTotal();
	}

	public void OnGameOver() { Check(); }
	public void OnLeagueOver() { Check(); }
	public void OnCureBoxer() { Check(); }
	public void OnRegisterBoxer() { Check(); }
	public void OnBuyItem() { Check(); }

	public AchievementData DequeueComplete()
	{
		return 0 < _completes.Count ? _completes.Dequeue() : null;
	}

	public void ClearCompletes()
	{
		_completes.Clear();
	}

	public int GetNumCompleteTotal()
	{
		int total = 0;
		foreach (AchievementData a in table)
		{
			if (SaveData.GetAchievementComplete(a._id))
				total++;
		}
		return total;
	}

	protected void Check()
	{
		foreach (AchievementData a in table)
		{
			if (SaveData.GetAchievementComplete(a._id))
				continue;

			int value = GetProgress(a);
			SaveData.SetAchievementCount(a._id, Math.Min(value, a.count));
			if (value < a.count)
				continue;

			SaveData.SetAchievementComplete(a._id, true);
			GiveReward(a);
			_completes.Enqueue(a);
			_numTotalCompletes++;
		}
	}

	protected void GiveReward(AchievementData a)
	{
		if (a.rewardType == AchievementData.eRewardType.Item)
			SaveData.SetItemPurchased(a.rewardValue, true);
		else
			SaveData.SetMoney(true, SaveData.GetMoney(true) + a.rewardValue);
	}

	/// <summary>
	/// The current value of what the achievement counts, read from the saved records.
	/// </summary>
	protected int GetProgress(AchievementData a)
	{
		int value = 0;
		int win, lose;
		int[] results;
		switch (a._type)
		{
		case eAchievementType.HitCount:
			if (!string.IsNullOrEmpty(a._target))
				return SaveData.GetHitCount(a._target);
			for (AttackAttribute.eCategory c = AttackAttribute.eCategory.JAB; c < AttackAttribute.eCategory.COUNT; c++)
				value += SaveData.GetHitCount(c.ToString());
			return value;
		case eAchievementType.LeagueCount:
		case eAchievementType.LeagueWinCount:
			results = SaveData.GetLeagueResult(a._target);
			if (null == results || 0 == results.Length)
				return 0;
			if (a._type == eAchievementType.LeagueWinCount)
				return results[0];
			foreach (int n in results)
				value += n;
			return value;
		case eAchievementType.CureCount:
			return SaveData.GetCureCount();
		case eAchievementType.RegisterBoxerCount:
			return SaveData.GetRegisterBoxerCount();
		case eAchievementType.PurchaseItems:
			return SaveData.GetEventCount("BuyItem");
		case eAchievementType.GraveyardScore:
			return SaveData.GetGravesBestScore();
		case eAchievementType.Defeat:
			SaveData.GetMatchRecord(a._target, out win, out lose);
			return win;
		case eAchievementType.CompleteGrade:
			return SaveData.GetArcadeCompleteGrade(a._target);
		}

		// The match result types add up the records of every mode.
		foreach (GameModeID mode in Enum.GetValues(typeof(GameModeID)))
		{
			string name = mode.ToString();
			switch (a._type)
			{
			case eAchievementType.KoWinCount: value += SaveData.GetKoCount(name); break;
			case eAchievementType.TkoWinCount: value += SaveData.GetTkoCount(name); break;
			case eAchievementType.PerfectWinCount: value += SaveData.GetPerfectCount(name); break;
			case eAchievementType.LoseCount: value += SaveData.GetLoseCount(name); break;
			case eAchievementType.KoWinRoundCount:
				results = SaveData.GetWinRound(name);
				if (null != results && a._param < results.Length)
					value += results[a._param];
				break;
			}
		}
		return value;
	}
}
