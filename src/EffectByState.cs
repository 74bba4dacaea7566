using System;
using UnityEngine;

/// <summary>
/// Effects created when a game state is entered and left.
/// </summary>
[Serializable]
public class EffectByState
{
	public GameManager.GameStateID state;
	public GameObject enter;
	public GameObject leave;
}
