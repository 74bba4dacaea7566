/*
 * Places a spawned hit effect at the current hitter's hit target.
 */
using UnityEngine;

public class HitEffect : Billboard
{
	public static Athlete hitter = null;
	
	protected override void Awake()
	{
		if( null != hitter )
		{
			transform.position = hitter.GetHitTargetTransform().position;
		}
		
		base.Awake();
	}
}
