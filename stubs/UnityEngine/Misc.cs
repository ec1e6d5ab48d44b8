// Stand-in for the Unity engine's Debug, GUI/GUILayout (no-ops) and the Android Java bridge (logs only) (not the real engine).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public sealed class GUILayoutOption { }

	/// <summary>Immediate-mode GUI: nothing is drawn and no button is ever pressed.</summary>
	public class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		internal static void Reset() { color = Color.white; depth = 0; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}

	/// <summary>The Android Java bridge: a proxy's calls are logged and answer null.</summary>
	public class AndroidJavaObject
	{
	}

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }
		public virtual AndroidJavaObject Invoke(string methodName, object[] args) { Debug.Log("AndroidJavaProxy " + methodName); return null; }
		public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs) { return Invoke(methodName, (object[])javaArgs); }
	}
}
