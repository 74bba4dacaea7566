/*
 * Icon hidden on enable unless the current game mode is boosted with its booster type.
 */
using UnityEngine;

public class UIRewardBoostIcon : PackedSprite
{
	public eBoosterType _BoostType;
	
	public eBoosterType boostType
	{
		get { return _BoostType; }
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// Without a GameManager the visibility is left as it is.
		if (null != GameManager.instance)
		{
			bool isShow = GameManager.instance.curGameMode.IsBoosted(boostType);
			
			Hide(!isShow);
		}
	}
}
