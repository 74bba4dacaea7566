/*
 * Rating icon kept only for the SKT, KT and LGU vendors, or on Android with Korean as the system
 * language; in every other case its object is destroyed at start.
 */
using UnityEngine;

public class	UIRatingIcon : PackedSprite
{
	protected override void	Start()
	{
		base.Start();
		
		// Edit mode returns early, so the icon is never destroyed in the editor.
		if (!Application.isPlaying) return;
		// Korea
		if ("SKT" == Constants.vendor || "KT" == Constants.vendor || "LGU" == Constants.vendor) return;
		
		if ("Android" == Constants.vendor && SystemLanguage.Korean == Application.systemLanguage) return;
			
		CommonAction.SafeDestroy(this.gameObject);
	}
}
