using System;

/// <summary>
/// Points a boxer has in each of the five stats. Saved under a key head, one int per stat.
/// </summary>
[Serializable]
public class StatUpgradeInfo
{
	/// <summary>
	/// The five stats in this order; NUM_TYPE and its aliases count them, and as a value they mean
	/// the total of all five.
	/// </summary>
	public enum Type
	{
		HEALTH = 0,
		MENTAL,
		JAB,
		HOOK,
		UPPERCUT,

		NUM_TYPE,
		COUNT = NUM_TYPE,
		MAX = NUM_TYPE,
		TOTAL = NUM_TYPE,
	}

	public int health;
	public int mental;
	public int jab;
	public int hook;
	public int uppercut;

	/// <summary>
	/// The stat screens show mental as stamina.
	/// </summary>
	public int stamina
	{
		get { return mental; }
	}

	public int GetValue(Type type)
	{
		switch(type)
		{
		case Type.HEALTH:
			return health;
		case Type.MENTAL:
			return mental;
		case Type.JAB:
			return jab;
		case Type.HOOK:
			return hook;
		case Type.UPPERCUT:
			return uppercut;
		}

		return GetTotalPoint();
	}

	public void SetValue(Type type, int value)
	{
		switch(type)
		{
		case Type.HEALTH:
			health = value;
			break;
		case Type.MENTAL:
			mental = value;
			break;
		case Type.JAB:
			jab = value;
			break;
		case Type.HOOK:
			hook = value;
			break;
		case Type.UPPERCUT:
			uppercut = value;
			break;
		}
	}

	public int GetTotalPoint()
	{
		return health + mental + jab + hook + uppercut;
	}

	public void Add(StatUpgradeInfo upgrade)
	{
		if(null == upgrade)
			return;

		for(Type type = Type.HEALTH; type < Type.NUM_TYPE; ++type)
		{
			SetValue(type, GetValue(type) + upgrade.GetValue(type));
		}
	}

	public static StatUpgradeInfo operator +(StatUpgradeInfo a, StatUpgradeInfo b)
	{
		StatUpgradeInfo sum = a.Clone();
		sum.Add(b);
		return sum;
	}

	public StatUpgradeInfo Clone()
	{
		return (StatUpgradeInfo)MemberwiseClone();
	}

	/// <summary>
	/// True when every stat equals the other's.
	/// </summary>
	public bool Compare(StatUpgradeInfo other)
	{
		if(null == other)
			return false;

		for(Type type = Type.HEALTH; type < Type.NUM_TYPE; ++type)
		{
			if(GetValue(type) != other.GetValue(type))
				return false;
		}

		return true;
	}

	/// <summary>
	/// Each stat gets a random value from min to max, both included.
	/// </summary>
	public static StatUpgradeInfo Random(int min, int max)
	{
		StatUpgradeInfo info = new StatUpgradeInfo();
		for(Type type = Type.HEALTH; type < Type.NUM_TYPE; ++type)
		{
			info.SetValue(type, CommonAction.RandomValue(min, max));
		}
		return info;
	}

	protected static string GetKey(string keyHead, Type type)
	{
		return string.Format("{0}/Stat/{1}", keyHead, type.ToString());
	}

	public void Load(string keyHead)
	{
		for(Type type = Type.HEALTH; type < Type.NUM_TYPE; ++type)
		{
			SetValue(type, PlayerPrefsX.GetInt(GetKey(keyHead, type), 0));
		}
	}

	public void Save(string keyHead)
	{
		for(Type type = Type.HEALTH; type < Type.NUM_TYPE; ++type)
		{
			PlayerPrefsX.SetInt(GetKey(keyHead, type), GetValue(type));
		}
	}

	public static void Delete(string keyHead)
	{
		for(Type type = Type.HEALTH; type < Type.NUM_TYPE; ++type)
		{
			PlayerPrefsX.DeleteKey(GetKey(keyHead, type));
		}
	}
}
