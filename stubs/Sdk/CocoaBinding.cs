// Stand-in for the native image-picker binding: the picture the user picks is the image file named by the environment
// variable PICKED_IMAGE; without one (or with no such file) the user leaves the picker without a picture, so no callback.
using System;
using System.IO;
using UnityEngine;

public class CocoaBinding
{
	/// <summary>Sends callbackMethod(path) to the GameObject named objectName once a picture is chosen.</summary>
	public static void SelectImage(string objectName, string callbackMethod, int maxResolution)
	{
		string path = Environment.GetEnvironmentVariable("PICKED_IMAGE");
		GameObject target = GameObject.Find(objectName);
		if (string.IsNullOrEmpty(path) || !File.Exists(path) || null == target)
		{
			Debug.Log("[Cocoa] image picker opened and closed: no picture chosen");
			return;
		}
		Debug.Log("[Cocoa] image picked: " + path);
		target.SendMessage(callbackMethod, Path.GetFullPath(path));
	}
}
