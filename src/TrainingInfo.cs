using System;

/// <summary>
/// The turns of a training session (sandbag or maize bag).
/// </summary>
[Serializable]
public class TrainingInfo
{
	public TrainingTurnInfo[] _Turns;

	public TrainingTurnInfo[] turns
	{
		get { return _Turns; }
	}
}
