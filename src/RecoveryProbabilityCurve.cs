/*
 * Wraps an AnimationCurve so it can be edited as a serialized field.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RecoveryProbabilityCurve
{
    public AnimationCurve _curve;
}
