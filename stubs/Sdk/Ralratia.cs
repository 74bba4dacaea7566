// Stand-in for the Ralratia plugin's managed types: the listener interface and the profile states.
namespace Ralratia
{
	/// <summary>Marks the component that receives the plugin's native callbacks.</summary>
	public interface IRalratiaADListener
	{
	}

	public enum eProfileState
	{
		fetch_done,
		fetch_fail,
		create_fail
	}
}
