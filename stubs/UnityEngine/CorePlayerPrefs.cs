// Stand-in for Unity's UnityEngine.PlayerPrefs (kept in a text file whose path the host sets).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// File: one entry a line, "type<TAB>key<TAB>value" (type i, f or s; tab, newline and backslash escaped).
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string path;

		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static void DeleteAll() { values.Clear(); }

		// Writes the file (nothing when the host set no path).
		public static void Save()
		{
			// With no path set, Save writes nothing, and the values live only in memory until the
			// next Load. Unity writes them to the platform's persistent store.
			if(path == null) return;
			var keys = new List<string>(values.Keys);
			keys.Sort(StringComparer.Ordinal);
			var sb = new StringBuilder();
			foreach(string k in keys)
			{
				object v = values[k];
				string type = v is int ? "i" : v is float ? "f" : "s";
				string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(k)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if(!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(path, sb.ToString());
		}

		// Clears the values and reads the file at the new path, if there is one.
		internal static void Load(string newPath)
		{
			values.Clear();
			path = newPath;
			if(path == null || !File.Exists(path)) return;
			foreach(string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if(p.Length != 3) continue;
				string key = Unescape(p[1]), text = Unescape(p[2]);
				int i; float f;
				if(p[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
				else if(p[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
				else if(p[0] == "s") values[key] = text;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for(int i = 0; i < s.Length; i++)
			{
				if(s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
