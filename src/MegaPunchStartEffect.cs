using System;
using UnityEngine;

/// <summary>
/// The mega punch wind-up effect, one for each side.
/// </summary>
[Serializable]
public class MegaPunchStartEffect
{
	public GameObject forPlayer;
	public GameObject forEnemy;
}
