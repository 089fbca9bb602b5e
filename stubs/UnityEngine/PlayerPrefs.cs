// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> prefs;
		static string loadedFrom;

		// Each value is kept with its kind: { "int" | "float" | "string", text }. Every change is written at once.
		static Dictionary<string, string[]> Prefs
		{
			get
			{
				string path = FilePath;
				if (prefs == null || loadedFrom != path)
				{
					loadedFrom = path;
					prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) : new Dictionary<string, string[]>();
				}
				return prefs;
			}
		}

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static void Set(string key, string kind, string value)
		{
			Prefs[key] = new string[] { kind, value };
			// Unity keeps changes in memory until Save or quit, but this stub rewrites the whole
			// file on every Set and DeleteKey.
			Save();
		}

		static string Get(string key, string kind)
		{
			string[] entry;
			return Prefs.TryGetValue(key, out entry) && entry[0] == kind ? entry[1] : null;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, "string", value);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value = Get(key, "int");
			return value == null ? defaultValue : int.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value = Get(key, "float");
			return value == null ? defaultValue : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, "string") ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
