/// <summary>
/// Skill categories are numbered 0 to 3, and COUNT takes the implicit value 4.
/// </summary>
public enum eSkillType
{
	PASSIVE		= 0,
	ACTIVE		= 1,
	BASICS		= 2,
	MEGAPUNCH	= 3,
	COUNT,
}
