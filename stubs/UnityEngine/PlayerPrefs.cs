// Stand-in for the Unity engine: PlayerPrefs, kept in a plain text file (one "type<TAB>key<TAB>value"
// line per key; i = int, f = float, s = string; tab, newline and backslash escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Unity keeps prefs in a platform store such as the registry or a plist; this stub uses a
		/// text file in the working directory unless PLAYERPREFS_PATH names another.
		/// </summary>
		public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt";
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		static PlayerPrefs() => Load();

		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void DeleteKey(string key) => values.Remove(key);

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var pair in values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string text = pair.Value is float f ? f.ToString("R", inv) : Convert.ToString(pair.Value, inv);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				values[key] = parts[0] == "i" ? int.Parse(text, inv) : parts[0] == "f" ? float.Parse(text, inv) : (object)text;
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
