// Stand-in for the native image-picker binding: the user leaves the picker without a picture, so no callback.
using UnityEngine;

public class CocoaBinding
{
	/// <summary>Would send callbackMethod(path) to the GameObject named objectName once a picture is
	/// chosen.</summary>
	public static void SelectImage(string objectName, string callbackMethod, int maxResolution)
	{
		Debug.Log("[Cocoa] image picker opened and closed: no picture chosen");
	}
}
