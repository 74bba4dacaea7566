/*
 * Serializable fog settings: color, an on/off switch, and start and end distances.
 */
using UnityEngine;

[System.Serializable]
public class FogParams
{
    public Color color;
    public bool enable = true;
    public float startDistance = 0.1f;
    public float endDistance = 1.0f;
}
