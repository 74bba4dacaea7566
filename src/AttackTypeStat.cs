using System;

/// <summary>
/// One value per punch type, set in the inspector (Constants._HealthDamage).
/// </summary>
[Serializable]
public class AttackTypeStat
{
	public float _Jab;
	public float _Hook;
	public float _Uppercut;

	public float GetValue(Athlete.ActionType type)
	{
		switch(type)
		{
		case Athlete.ActionType.HOOK:
			return _Hook;
		case Athlete.ActionType.UPPERCUT:
			return _Uppercut;
		}

		return _Jab;
	}
}
