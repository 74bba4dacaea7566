using System;
using UnityEngine;

/// <summary>
/// One prefab per stat type, created when that stat is trained.
/// </summary>
[Serializable]
public class EventPrefabUpgrade
{
	public GameObject _Health;
	public GameObject _Mental;
	public GameObject _Jab;
	public GameObject _Hook;
	public GameObject _Uppercut;

	/// <summary>
	/// Any value past the five stats gives null.
	/// </summary>
	public GameObject GetValue(StatUpgradeInfo.Type type)
	{
		switch(type)
		{
		case StatUpgradeInfo.Type.HEALTH:
			return _Health;
		case StatUpgradeInfo.Type.MENTAL:
			return _Mental;
		case StatUpgradeInfo.Type.JAB:
			return _Jab;
		case StatUpgradeInfo.Type.HOOK:
			return _Hook;
		case StatUpgradeInfo.Type.UPPERCUT:
			return _Uppercut;
		}

		return null;
	}
}
