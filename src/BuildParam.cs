/// <summary>
/// Values fixed when the build is made. paid is 0 for the free build; it is only the default of
/// SaveData.IsPaidApp, which a purchase record overrides.
/// </summary>
public class BuildParam
{
	public static int paid = 0;
}
