using System;

/// <summary>
/// One player level: the exp at which the next level starts and the cash a level-up costs.
/// </summary>
[Serializable]
public class LevelInfo
{
	public int _exp;
	public int _cash;
}
