/*
 * Sprite that maps a Value from 0 to 1 onto one of its animations, from the first at 0 to the last
 * at 1.
 */
using UnityEngine;

[AddComponentMenu("Custom GUI/Spinning Bar")]
public class UISpinningBar : PackedSprite
{
    protected float m_value;

	public float Value
	{
		get
		{
			return m_value;
		}
		
		set
		{
			m_value = Mathf.Clamp01( value );
			UpdateSpinning();
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
	    m_value = 1.0f;
        defaultAnim = Mathf.Max(animations.Length - 1, 0);
	}
	
	protected void UpdateSpinning()
	{
		if( animations.Length < 1 )
		    return;
		
		// The index is truncated: with 5 animations and Value 0.6, 4 × 0.6 = 2.4 plays animation
		// 2, and only Value 1 reaches the last.
		float index = ( animations.Length - 1 ) * m_value;
		
		base.PlayAnim( (int)index );
	}
}
