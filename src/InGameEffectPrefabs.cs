using System;
using UnityEngine;

/// <summary>
/// In-game effect prefabs: notices, count-down, knock-down and knock-out texts, punch trails.
/// </summary>
[Serializable]
public class InGameEffectPrefabs
{
	public GameObject roundStart;
	public GameObject zombieRoundStart;
	public GameObject resumeFight;
	public GameObject firstHitNotice;
	public GameObject commandNotice;
	public GameObject knockDown;
	public GameObject knockOut;
	public GameObject CleanKO;
	public GameObject punchTrail;
	public GameObject _CountDown;
	public GameObject _RecoveryPercent;
	public GameObject _PlayerCounterHit;
}
