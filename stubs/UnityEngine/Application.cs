// Stand-in for the Unity engine's Application, Screen, SystemInfo, QualitySettings, RenderSettings and Handheld (not the real engine).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8, Android = 11
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	public enum AndroidActivityIndicatorStyle { Large = 0, InversedLarge = 1 }

	public static class Application
	{
		internal static string s_levelName = "";
		public static int targetFrameRate = -1;

		internal static void Reset()
		{
			s_levelName = "";
		}

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
		/// <summary>
		/// Always true, whereas Unity reports false in the editor outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return s_levelName; } }

		/// <summary>Env var GAME_DATA_PATH if set, else a folder under the user's local application data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameStandIn");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		static void Listed(string name)
		{
			if (!EngineHost.Levels.Contains(name)) EngineHost.Levels.Add(name);
		}

		// Ends the objects not kept by DontDestroyOnLoad and loads an empty scene: at the end of the
		// frame when called in one, else at once.
		public static void LoadLevel(string name)
		{
			Listed(name);
			if (EngineHost.s_inFrame) EngineHost.s_endOfFrame.Add(() => EngineHost.LoadLevelNow(name));
			else EngineHost.LoadLevelNow(name);
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Listed(name);
			AsyncOperation op = new AsyncOperation();
			// Progress stays fixed at 0.5 until the level loads at a frame's end and then jumps to
			// 1, whereas Unity's progress rises as loading goes on.
			op.m_progress = 0.5f;
			EngineHost.AfterFrame(() =>
			{
				EngineHost.LoadLevelNow(name);
				op.m_progress = 1f;
				op.m_done = true;
			});
			return op;
		}

		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
			// Nothing exits here: only OnApplicationQuit is sent and QuitRequested is set, whereas
			// a Unity player closes.
			if (EngineHost.s_inFrame) EngineHost.s_endOfFrame.Add(EngineHost.Quit); else EngineHost.Quit();
		}
		/// <summary>
		/// Only logs the URL, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return EngineHost.SystemMemorySize; } }
	}

	public static class QualitySettings
	{
		static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_level = 3;
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = Mathf.Clamp(index, 0, s_names.Length - 1); }
		internal static void Reset() { s_level = 3; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class Handheld
	{
		public static void StartActivityIndicator() { Debug.Log("Handheld.StartActivityIndicator"); }
		public static void StopActivityIndicator() { Debug.Log("Handheld.StopActivityIndicator"); }
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { Debug.Log("Handheld.SetActivityIndicatorStyle " + style); }
	}
}
