/*
 * Icon that, on each enable, plays the animation whose index equals the current game mode's grade
 * for its reward type.
 */
using UnityEngine;

public class UIRewardGradeIcon : PackedSprite
{
	public eRewardType _RewardType;
	
	public eRewardType rewardType
	{
		get { return _RewardType; }
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		if (null != GameManager.instance)
		{
			int grade = GameManager.instance.curGameMode.GetRewardGrade(rewardType);
			PlayAnim(grade);
		}
	}
}
