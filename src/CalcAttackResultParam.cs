/// <summary>
/// Inputs for working out one attack's outcome between hitter and target.
/// </summary>
public class CalcAttackResultParam
{
	public Athlete hitter;
	public Athlete target;
	public Athlete.ActionID hitterAction;
	public Athlete.ActionID targettAction;
	public float hitTime;
}
