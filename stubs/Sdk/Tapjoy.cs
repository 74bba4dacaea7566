// Stand-in for the Tapjoy plugin: its connect events (nothing connects, so none is raised) and TapjoyEvent.
using System;
using UnityEngine;

public class TapjoyPlugin : MonoBehaviour
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
}

public class TapjoyEvent
{
}
