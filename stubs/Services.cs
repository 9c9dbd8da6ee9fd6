// Stand-in for the Unity engine's PlayerPrefs and its Social (game-centre) service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>Values live in memory; Save writes them to the host's file, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Reads the saved values back from the file (none when it is null or missing); Save writes there.</summary>
		public static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq < 0) continue;
				string key = line.Substring(0, eq), text = line.Substring(eq + 1).Trim();
				if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
				else if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
			}
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key)
		{
			if (!values.TryGetValue(key, out object v)) return 0f;
			return v is float f ? f : (int)v;
		}
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add(kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(file, lines);
		}
	}

	/// <summary>A local game-centre service: keeps each board's score and each achievement's progress, logs it and answers success.</summary>
	public static class Social
	{
		public static Dictionary<string, long> Scores = new Dictionary<string, long>();
		public static Dictionary<string, double> Progress = new Dictionary<string, double>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Scores[board] = score;
			Debug.Log("[game centre] " + board + " = " + score);
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Progress[achievementID] = progress;
			Debug.Log("[game centre] achievement " + achievementID + " at " + progress + "%");
			callback(true);
		}

		internal static void Clear()
		{
			Scores.Clear();
			Progress.Clear();
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
			Debug.Log("[game centre] achievement banner " + (value ? "shows" : "hidden"));
		}
	}
}
