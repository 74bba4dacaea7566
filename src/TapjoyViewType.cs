/// <summary>
/// 광고 타입
/// </summary>
public enum TapjoyViewType
{
    /// <summary>
    /// Values are implicit from zero, so new types go at the end.
    /// </summary>
    OFFERWALL = 0,     //오퍼월 
    FULL_SCREEN_AD,    //전면 광고 
    DAILY_REWARD_AD,
    VIDEO_AD		   //동영상 광고 
}
