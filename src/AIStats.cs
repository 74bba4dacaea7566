/*
 * Serializable data classes that nest into AttackAIStats, one AI tuning profile. For each
 * situation (default, missed hit, getting hit, guard, attack success and weaving success) it holds
 * RangeBeginEnd values. It also holds punch preference weights, weaving, guard and idle time
 * windows, and a recovery chance.
 */
using System;

[Serializable]
public class TimeRange
{
	public float Begin;
	public float End;
}

[Serializable]
public class AIStatsDefault
{
	public RangeBeginEnd _Attack;
	public RangeBeginEnd _Defend;
	public RangeBeginEnd _Idle;
}

[Serializable]
public class AIStatsAttackSuccess
{
	public RangeBeginEnd _Attack;
	public RangeBeginEnd _Combo;
}

[Serializable]
public class AIStatsWeevingSuccess
{
	public RangeBeginEnd _Attack;
	public RangeBeginEnd _Special;
}

[Serializable]
public class AttackPreference
{
	public int _Jab;
	public int _Hook;
	public int _Uppercut;
}

[Serializable]
public class DefendPreference
{
	public RangeBeginEnd _Guard;
	public RangeBeginEnd _Weeving;

	public RangeBeginEnd guard { get { return _Guard; } }
	public RangeBeginEnd weeving { get { return _Weeving; } }
}

[Serializable]
public class AttackAIStats
{
	public AIStatsDefault _Default;
	public AIStatsDefault _HitFail;
	public AIStatsDefault _GetHit;
	public AIStatsDefault _Guard;

	public AIStatsAttackSuccess _AttackSuccess;
	public AIStatsWeevingSuccess _WeevingSuccess;

	public AttackPreference _AttackPreference;
	public DefendPreference _DefendPreference;

	public TimeRange _WeavingTime;
	public TimeRange _GuardTime;
	public TimeRange _IdleTime;

	public int _RecoveryProbability;				// 리커버 확률

	/// <summary>
	/// The field initializer gives 1.0, and serialized data may replace it; aiUpdateTime exposes it
	/// read-only.
	/// </summary>
	public float _aiUpdateTime = 1.0f;

	/// <summary>
	/// Only the preferences, recovery chance, time windows and update time get read-only
	/// properties; the per-situation blocks are reached through their public fields.
	/// </summary>
	public AttackPreference attackPreference { get { return _AttackPreference; } }
	public DefendPreference defendPreference { get { return _DefendPreference; } }
	public int recoveryProbability { get { return _RecoveryProbability; } }

	public TimeRange weavingTimeRange { get { return _WeavingTime; } }
	public TimeRange guardTimeRange { get { return _GuardTime; } }
	public TimeRange idleTimeRange { get { return _IdleTime; } }

	public float aiUpdateTime { get { return _aiUpdateTime;  } }
}
