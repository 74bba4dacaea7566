using System;
using UnityEngine;

/// <summary>
/// Curves of the knock-down count: the tap gauge gain and drain, the stun overlay offset, and the
/// HP left over the count (time 0..1 of the ten seconds).
/// </summary>
[Serializable]
public class DownSystem
{
	public AnimationCurve _IncreaseCurve = new AnimationCurve();
	public AnimationCurve _DecreaseCurve = new AnimationCurve();
	public AnimationCurve _RenderCurve = new AnimationCurve();
	public AnimationCurve _HealthCurve = new AnimationCurve();
}
