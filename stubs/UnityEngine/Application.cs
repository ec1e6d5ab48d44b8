// Stand-in for the Unity engine's Application, Screen, SystemInfo, QualitySettings, RenderSettings and Handheld (not the real engine).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 18
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class Application
	{
		internal static int s_level;
		internal static string s_levelName = "";
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		internal static void Reset()
		{
			s_level = 0; s_levelName = ""; targetFrameRate = -1;
			systemLanguage = SystemLanguage.English;
		}

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static NetworkReachability internetReachability { get { return EngineHost.InternetReachability; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static int loadedLevel { get { return s_level; } }
		public static string loadedLevelName { get { return s_levelName; } }
		public static int levelCount { get { return EngineHost.Levels.Count; } }
		public static string version { get { return "1.0"; } }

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
		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(persistentDataPath, "Cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		static int IndexOf(string name)
		{
			int i = EngineHost.Levels.IndexOf(name);
			if (i < 0) { EngineHost.Levels.Add(name); i = EngineHost.Levels.Count - 1; }
			return i;
		}
		static string NameOf(int index)
		{
			if (index >= 0 && index < EngineHost.Levels.Count) return EngineHost.Levels[index];
			Debug.LogError("Level index " + index + " is not known; an empty level is loaded.");
			return "";
		}

		// Ends the objects not kept by DontDestroyOnLoad and loads an empty scene: at the end of the
		// frame when called in one, else at once.
		public static void LoadLevel(string name) { Load(IndexOf(name), name); }
		public static void LoadLevel(int index) { Load(index, NameOf(index)); }
		static void Load(int index, string name)
		{
			if (EngineHost.s_inFrame) EngineHost.s_endOfFrame.Add(() => EngineHost.LoadLevelNow(index, name));
			else EngineHost.LoadLevelNow(index, name);
		}
		public static AsyncOperation LoadLevelAsync(string name) { return LoadAsync(IndexOf(name), name); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync(index, NameOf(index)); }
		static AsyncOperation LoadAsync(int index, string name)
		{
			AsyncOperation op = new AsyncOperation();
			Action finish = null;
			finish = () =>
			{
				if (!op.allowSceneActivation) { op.m_progress = 0.9f; EngineHost.AfterFrame(finish); return; }
				EngineHost.LoadLevelNow(index, name);
				op.m_progress = 1f;
				op.m_done = true;
			};
			op.m_progress = 0.5f;
			EngineHost.AfterFrame(finish);
			return op;
		}

		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
			if (EngineHost.s_inFrame) EngineHost.s_endOfFrame.Add(EngineHost.Quit); else EngineHost.Quit();
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		internal static void Reset() { width = 1280; height = 720; }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return EngineHost.SystemMemorySize; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}

	public static class QualitySettings
	{
		static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_level = 3;
		public static string[] names { get { return (string[])s_names.Clone(); } }
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = Mathf.Clamp(index, 0, s_names.Length - 1); }
		internal static void Reset() { s_level = 3; }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f, flareStrength = 1f, haloStrength = 0.5f;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox;
		internal static void Reset()
		{
			fog = false; fogColor = Color.gray; fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f;
			fogMode = FogMode.ExponentialSquared; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); skybox = null;
		}
	}

	public static class Handheld
	{
		public static void StartActivityIndicator() { Debug.Log("Handheld.StartActivityIndicator"); }
		public static void StopActivityIndicator() { Debug.Log("Handheld.StopActivityIndicator"); }
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { Debug.Log("Handheld.SetActivityIndicatorStyle " + style); }
	}
}
