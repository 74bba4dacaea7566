using System;

/// <summary>
/// Time scales of in-game events.
/// </summary>
[Serializable]
public class EventTimeScale
{
	public float _PerfectDodge = 0.3f;
}
