/// <summary>
/// Enumerates the three ranking statuses: UP, DOWN and STAY.
/// </summary>
public enum RankingStatus
{
	UP,
	DOWN,
	STAY
}
