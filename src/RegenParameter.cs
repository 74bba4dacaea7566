using System;

/// <summary>
/// The knocked-out enemy's blow-away and the new enemy's spawn (EnemyRegenState).
/// </summary>
[Serializable]
public class RegenParameter
{
	public float RegenTime = 0.5f;
	public float BlowSpeed = 4f;
	public int BlowTweenType;
	public float RotMin;
	public float RotMax;
}
