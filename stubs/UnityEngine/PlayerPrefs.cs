// Part of the Unity engine stand-in: PlayerPrefs kept in a JSON file (SHEPHY_PREFS, default ~/.shephy/prefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		internal static string FilePath
		{
			get
			{
				var env = Environment.GetEnvironmentVariable("SHEPHY_PREFS");
				return !string.IsNullOrEmpty(env) ? env : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".shephy", "prefs.json");
			}
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values != null) return values;
				var path = FilePath;
				values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		internal static void Reload() => values = null;

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Each set writes the whole file at once, while Unity keeps changes in memory until
			// Save or a normal quit.
			Save();
		}

		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);

		public static float GetFloat(string key, float defaultValue = 0) =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		public static string GetString(string key, string defaultValue = "") =>
			Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void Save()
		{
			var path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(Values));
		}
	}
}
