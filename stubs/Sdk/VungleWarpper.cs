// Stand-in for the Vungle video-ad plugin wrapper: init is logged; no ad is ever shown.
using UnityEngine;

public class VungleWarpper
{
	public static void init(string strAppID)
	{
		Debug.Log("[Vungle] init " + strAppID);
	}
}
