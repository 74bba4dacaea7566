// Stand-in for the iOS native side of the Ralratia plugin: language, OS version, product query, store switch.
using System;
using System.Globalization;
using UnityEngine;

public class RalratiaBinding
{
	/// <summary>Test-only switch: when true the store stand-in answers a purchase as paid. It is
	/// false by default, and neither the game nor the start sets it; only a test's own call may.</summary>
	public static bool TestStoreAnswersPaid;

	/// <summary>The device language as a two-letter code, e.g. "en" (see MaldivesBinding).</summary>
	public static string getCurrentLanguage()
	{
		string locale = MaldivesBinding.systemLanguage;
		return locale.Length >= 2 ? locale.Substring(0, 2) : "en";
	}

	/// <summary>The OS version as "major.minor".</summary>
	public static string getOsVersion()
	{
		Version v = Environment.OSVersion.Version;
		return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", v.Major, v.Minor);
	}

	public static void requestProductData(int iItem)
	{
		Debug.Log("[Store] product data requested for item " + iItem);
	}
}
