// Stand-in for PlayerPrefsX (ArrayPrefs as the maker extended it): typed values and arrays over PlayerPrefs.
// Storage: bool as int 1/0; long as its decimal text; int[] as the numbers joined with ','; string[] as
// each string written "<length>:<text>", one after another, so that any text round-trips.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class PlayerPrefsX
{
	public static PlayerPrefsX instance = new PlayerPrefsX();

	/// <summary>The folder for files the game keeps beside its preferences (image caches).</summary>
	public static string dirPath { get { return Application.persistentDataPath; } }

	/// <summary>Writes the preferences to disk.</summary>
	public void Save() { PlayerPrefs.Save(); }

	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }

	public static int GetInt(string key) { return PlayerPrefs.GetInt(key, 0); }

	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }

	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }

	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

	public static string GetString(string key) { return PlayerPrefs.GetString(key, string.Empty); }

	public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }

	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

	public static bool GetBool(string key) { return GetBool(key, false); }

	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

	public static long GetLong(string key, int defaultValue)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>The stored array, or an empty one when the key is missing.</summary>
	public static int[] GetIntArray(string key) { return GetIntArray(key, 0, 0); }

	/// <summary>The stored array, or defaultSize copies of defaultValue when the key is missing.</summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (!HasKey(key))
		{
			int[] fill = new int[defaultSize];
			for (int i = 0; i < defaultSize; i++)
				fill[i] = defaultValue;
			return fill;
		}
		string text = PlayerPrefs.GetString(key, string.Empty);
		if (text.Length == 0)
			return new int[0];
		string[] parts = text.Split(',');
		int[] result = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			result[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
		return result;
	}

	public static void SetIntArray(string key, int[] data)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			if (i > 0)
				sb.Append(',');
			sb.Append(data[i].ToString(CultureInfo.InvariantCulture));
		}
		PlayerPrefs.SetString(key, sb.ToString());
	}

	/// <summary>The stored array, or an empty one when the key is missing.</summary>
	public static string[] GetStringArray(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		List<string> result = new List<string>();
		int pos = 0;
		while (pos < text.Length)
		{
			int colon = text.IndexOf(':', pos);
			int length = int.Parse(text.Substring(pos, colon - pos), CultureInfo.InvariantCulture);
			result.Add(text.Substring(colon + 1, length));
			pos = colon + 1 + length;
		}
		return result.ToArray();
	}

	public static void SetStringArray(string key, string[] data)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string s in data)
		{
			string text = s ?? string.Empty;
			sb.Append(text.Length.ToString(CultureInfo.InvariantCulture)).Append(':').Append(text);
		}
		PlayerPrefs.SetString(key, sb.ToString());
	}
}
