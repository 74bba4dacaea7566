// Stand-in for the EZ GUI-style UI kit's UIProgressBar: holds its fill value (0..1); nothing is drawn.
using UnityEngine;

public class UIProgressBar : AutoSpriteControlBase
{
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
