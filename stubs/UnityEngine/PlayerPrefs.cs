// Stand-in for the Unity engine's PlayerPrefs: kept in a file under Application.persistentDataPath (not the real engine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// key -> (kind 'i', 'f' or 's', value text)
		static Dictionary<string, KeyValuePair<char, string>> s_values;
		static string s_path;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reset() { s_values = null; }

		static Dictionary<string, KeyValuePair<char, string>> Values
		{
			get
			{
				string path = FilePath;
				if (s_values != null && path == s_path) return s_values;
				s_path = path;
				s_values = new Dictionary<string, KeyValuePair<char, string>>();
				if (File.Exists(path))
				{
					// One entry a line: kind, tab, key, tab, value; key and value are base64 so any text fits.
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3 || p[0].Length != 1) continue;
						s_values[Dec(p[1])] = new KeyValuePair<char, string>(p[0][0], Dec(p[2]));
					}
				}
				return s_values;
			}
		}
		static string Enc(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
		static string Dec(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

		/// <summary>
		/// Every set writes the whole file at once; Unity keeps changes in memory and writes them
		/// on Save or when the application quits.
		/// </summary>
		static void Set(string key, char kind, string value)
		{
			Values[key] = new KeyValuePair<char, string>(kind, value);
			Save();
		}
		static string Get(string key, char kind)
		{
			KeyValuePair<char, string> v;
			return Values.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}
		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in Values)
				sb.Append(e.Value.Key).Append('\t').Append(Enc(e.Key)).Append('\t').Append(Enc(e.Value.Value)).Append('\n');
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, sb.ToString());
			File.Move(tmp, FilePath, true);
		}
	}
}
