/// <summary>
/// Created by GameManager for the bouts the player does not fight; the league managers work their
/// results out with GameEventHandler.CalcMatchResult.
/// </summary>
public class MatchSimulator
{
}
