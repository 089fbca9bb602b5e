// Stand-in for the PlayerPrefsX helper script: int arrays kept in PlayerPrefs as comma-separated text.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		if (text == string.Empty)
		{
			return new int[0];
		}
		return Array.ConvertAll(text.Split(','), int.Parse);
	}
}
