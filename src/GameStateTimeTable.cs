using System;

/// <summary>
/// Durations in seconds of the match states: the round intro, a round, the referee recovery and
/// the ready time after it.
/// </summary>
[Serializable]
public class GameStateTimeTable
{
	public float roundTime = 2f;
	public float fightTime = 60f;
	public float recoveryTime = 2f;
	public float fightReadyTime = 1f;
}
