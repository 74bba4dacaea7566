using System;
using UnityEngine;

/// <summary>
/// Effect prefabs of one game mode, looked up by the mode object.
/// </summary>
[Serializable]
public class ModeEffectPrefabs
{
	public GameMode mode;
	public GameObject gameSelect;
	public GameObject gameStart;
	public GameObject gameWin;
	public GameObject gameOver;
}
