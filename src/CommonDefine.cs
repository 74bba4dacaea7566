public class CommonDefine
{
	/// <summary>
	/// The hand an attack is thrown with, as Athlete.GetSide reports it.
	/// </summary>
	public enum ActionSide
	{
		LEFT,
		RIGHT,
	}
}
