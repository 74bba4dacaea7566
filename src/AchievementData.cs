using System;
using UnityEngine;

/// <summary>
/// One row of the achievement table (Constants._Achievements). Progress is kept in the save under
/// _id; AchievementManager updates it.
/// </summary>
[Serializable]
public class AchievementData : IComparable<AchievementData>
{
	/// <summary>
	/// The value is also the reward icon's animation index.
	/// </summary>
	public enum eRewardType
	{
		Cash,
		Item,
	}

	public string _id;
	public eAchievementType _type;
	/// <summary>
	/// What the count is about: an attack category (JAB, HOOK, UPPERCUT; empty for all) for
	/// HitCount, a league id for the league types, a boxer name for Defeat and CompleteGrade.
	/// </summary>
	public string _target;
	/// <summary>
	/// The round index for KoWinRoundCount.
	/// </summary>
	public int _param;
	/// <summary>
	/// The value to reach.
	/// </summary>
	public int count = 1;
	public StringTable.StringId nameID;
	public StringTable.StringId descID;
	public eRewardType rewardType;
	/// <summary>
	/// Cash amount, or the shop item id.
	/// </summary>
	public int rewardValue;

	public string name { get { return StringTable.instance.GetItem(nameID); } }

	public int cur { get { return SaveData.GetAchievementCount(_id); } }

	public bool complete { get { return SaveData.GetAchievementComplete(_id); } }

	public float percentComplete
	{
		get
		{
			if (complete || count <= 0)
				return 100.0f;
			return Mathf.Min(100.0f, cur * 100.0f / count);
		}
	}

	public string rewardText
	{
		get
		{
			if (rewardType == eRewardType.Item)
			{
				ShopItemInfo item = ShopData.instance.GetItemInfo(rewardValue);
				return null == item ? string.Empty : item.displayName;
			}
			return rewardValue.ToString();
		}
	}

	/// <summary>
	/// Open achievements come first, the nearest to completion at the top; then the completed
	/// ones. Ties keep the order of their ids.
	/// </summary>
	public int CompareTo(AchievementData other)
	{
		if (complete != other.complete)
			return complete ? 1 : -1;
		int c = other.percentComplete.CompareTo(percentComplete);
		return 0 != c ? c : string.CompareOrdinal(_id, other._id);
	}
}
