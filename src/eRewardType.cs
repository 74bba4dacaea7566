/// <summary>
/// Reward kinds run from 1 to 3; INVALID is 0 and RewardTypeCount is 4.
/// </summary>
public enum eRewardType
{
    INVALID       = 0,
	OFFENSE       = 1,
	DEFENSE       = 2,
    BONUS         = 3,

	RewardTypeCount = 4,
}
