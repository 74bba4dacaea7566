using System;

/// <summary>
/// One training turn: how many inputs it asks for and how hard they are.
/// </summary>
[Serializable]
public class TrainingTurnInfo
{
	public int length = 1;
	public int difficulty;
}
