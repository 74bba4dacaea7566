using System;

/// <summary>
/// Input pattern of the current training turn; GameManager only holds a reference to it.
/// </summary>
[Serializable]
public class TrainingPatternInfo
{
}
