// Stand-in for Unity's engine (not rebuilt): PlayerPrefs kept as key=value lines in Host.PrefsFolder/prefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file, tempFolder;

		static string FilePath
		{
			get
			{
				string folder = Host.PrefsFolder ?? (tempFolder ??= Directory.CreateTempSubdirectory("prefs").FullName);
				return Path.Combine(folder, "prefs.txt");
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null && file == FilePath) return values;
				file = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
					}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }

		static string Unescape(string s)
		{
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, string value)
		{
			// Each change is written to the file at once, while Unity keeps changes in memory
			// until Save or quit.
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "=" + Escape(p.Value)));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static float GetFloat(string key, float defaultValue = 0)
		{
			// Values are untyped here, so a string whose text parses reads back as a float, while
			// Unity gives the default for a key of another type.
			return Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	}
}
