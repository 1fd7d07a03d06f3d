// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in persistentDataPath/PlayerPrefs.json, read on first use.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> s_Data;
		static string s_File;

		static Dictionary<string, int> Data
		{
			get
			{
				var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_Data != null && s_File == file) return s_Data;
				s_File = file;
				s_Data = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file)) : new Dictionary<string, int>();
				return s_Data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value)
		{
			var data = Data;
			data[key] = value;
			// Every SetInt rewrites the file at once. Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllText(s_File, JsonSerializer.Serialize(data));
		}

		internal static void Clear() { s_Data = null; }
	}
}
