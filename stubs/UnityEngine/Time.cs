// Stand-in for the Unity engine's Time, coroutine yield instructions and AsyncOperation (not the real engine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_time, s_unscaled, s_real, s_delta, s_unscaledDelta, s_scale = 1f, s_fixed = 0.02f, s_fixedTime;
		internal static int s_frame;
		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float unscaledTime { get { return s_unscaled; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		public static float realtimeSinceStartup { get { return s_real; } }
		public static float fixedDeltaTime { get { return s_fixed; } }
		public static int frameCount { get { return s_frame; } }
		public static float timeScale
		{
			get { return s_scale; }
			set { s_scale = value < 0f ? 0f : value; }
		}
		internal static void Reset()
		{
			s_time = s_unscaled = s_real = s_delta = s_unscaledDelta = s_fixedTime = 0f;
			s_scale = 1f; s_frame = 0;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_waitUntil;
		internal int m_frame;
		internal bool m_done;
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_progress; } }
	}
}
