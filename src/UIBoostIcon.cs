/*
 * Booster icon that plays animation 0 when the saved count of its booster is above zero and
 * animation 1 otherwise, checked again on each enable.
 */
using UnityEngine;

public class UIBoostIcon : PackedSprite
{
	public eBoosterType _BoostType;
	
	public eBoosterType boostType {	get { return _BoostType; } }
	
	protected override void 	OnEnable ()
	{
		base.OnEnable();
		Refresh();
	}
	
	public void 	Refresh()
	{
		int cnt = SaveData.GetBoostCount(boostType);
		int animRestIndex = cnt > 0? 0: 1;
		PlayAnim(animRestIndex);
	}
}
