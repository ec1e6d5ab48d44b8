// Host part of the engine stand-in (not a Unity name): the scene, frames, messages, coroutines, destroy and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<KeyValuePair<int, Action>> s_ops = new List<KeyValuePair<int, Action>>();
		internal static readonly List<Action> s_endOfFrame = new List<Action>();
		internal static bool s_inFrame;
		static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();

		/// <summary>(url, post body or null) -> response bytes, or null for a network error.</summary>
		public static Func<string, byte[], byte[]> WebHandler;
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		/// <summary>The device's memory in MB, as SystemInfo.systemMemorySize reports it.</summary>
		public static int SystemMemorySize = 2048;
		/// <summary>Level names by index; a name loaded that is not listed is added.</summary>
		public static readonly List<string> Levels = new List<string>();
		/// <summary>Exceptions thrown by messages and coroutines, logged and kept here (Unity logs and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>When set, such exceptions are thrown on to the caller of Step instead.</summary>
		public static bool RethrowExceptions;
		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested { get; internal set; }

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-6f; t += dt) Step(dt);
		}

		public static void Step(float dt)
		{
			s_inFrame = true;
			try
			{
				Time.s_frame++;
				Time.s_unscaledDelta = dt;
				Time.s_delta = dt * Time.s_scale;
				Time.s_time += Time.s_delta;
				Time.s_unscaled += dt;
				Time.s_real += dt;
				int n = 0;
				// Fixed steps here only integrate physics and send no FixedUpdate message, whereas
				// Unity calls FixedUpdate on each enabled MonoBehaviour every step. After 100
				// steps in one frame, the fixed clock jumps to the current time, whereas Unity
				// bounds catch-up through Time.maximumDeltaTime.
				while (Time.s_fixed > 0f && Time.s_fixedTime + Time.s_fixed <= Time.s_time + 1e-6f)
				{
					Time.s_fixedTime += Time.s_fixed;
					Physics.Integrate(Time.s_fixed);
					if (++n >= 100) { Time.s_fixedTime = Time.s_time; break; }
				}
				Physics.Triggers();
				foreach (GameObject g in s_objects.ToArray())
				{
					if (!g.activeInHierarchy) continue;
					foreach (Component c in g.m_components.ToArray()) if (c.Ticks && !c.m_destroyed) c.Tick(Time.s_delta);
				}
				foreach (MonoBehaviour mb in Running())
				{
					if (mb.m_running && !mb.m_started) { mb.m_started = true; Message(mb, "Start"); }
				}
				foreach (MonoBehaviour mb in Running()) if (mb.m_running && mb.m_started) Message(mb, "Update");
				RunCoroutines(false);
				foreach (MonoBehaviour mb in Running()) if (mb.m_running && mb.m_started) Message(mb, "LateUpdate");
				// OnGUI is called once per frame with no event handling, whereas Unity calls it at
				// least twice a frame (layout and repaint) and once more for each input event.
				foreach (MonoBehaviour mb in Running()) if (mb.m_running && mb.m_started) Message(mb, "OnGUI");
				RunCoroutines(true);
				EndOfFrame();
			}
			finally { s_inFrame = false; }
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = s_destroys.FindAll(d => d.Value <= Time.s_time + 1e-6f);
			s_destroys.RemoveAll(d => d.Value <= Time.s_time + 1e-6f);
			foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
			foreach (KeyValuePair<int, Action> op in s_ops.ToArray())
			{
				if (op.Key <= Time.s_frame) { s_ops.Remove(op); op.Value(); }
			}
			foreach (Action a in s_endOfFrame.ToArray()) { s_endOfFrame.Remove(a); a(); }
		}

		/// <summary>Sends OnApplicationPause(paused) to the running behaviours.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Running()) if (mb.m_running) Message(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>Sends OnApplicationQuit to the running behaviours.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Running()) if (mb.m_running) Message(mb, "OnApplicationQuit");
		}

		/// <summary>Clears the world: objects (they then compare equal to null), coroutines, time, handlers, settings.</summary>
		public static void Reset()
		{
			foreach (GameObject g in s_objects)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
			}
			s_objects.Clear(); s_coroutines.Clear(); s_destroys.Clear(); s_ops.Clear(); s_endOfFrame.Clear();
			WebHandler = null;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Platform = RuntimePlatform.Android;
			SystemMemorySize = 2048;
			Levels.Clear(); Exceptions.Clear();
			RethrowExceptions = false; QuitRequested = false;
			Time.Reset(); Random.Reset(); Application.Reset(); PlayerPrefs.Reset(); Resources.Reset(); Physics.Reset();
			QualitySettings.Reset(); Shader.globalMaximumLOD = int.MaxValue;
			GUI.Reset(); Social.Reset();
		}

		// ---- lookups ----
		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in s_objects)
			{
				foreach (Component c in g.m_components)
				{
					if (c is MonoBehaviour mb && mb.m_running) r.Add(mb);
				}
			}
			return r;
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in s_objects)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
			}
			return r;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types) if (t != null && (t.Name == name || t.FullName == name)) return t;
			}
			return null;
		}

		// ---- messages ----
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] r;
			if (s_methods.TryGetValue(key, out r)) return r;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsAbstract || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					if (l.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) continue;
					l.Add(m);
				}
			}
			r = l.ToArray();
			s_methods[key] = r;
			return r;
		}

		static MethodInfo Pick(Type type, string name, object arg, bool hasArg)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; }
				else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
			}
			return hasArg ? one ?? zero : zero ?? one;
		}

		internal static object Call(Component target, string name, object arg, bool hasArg)
		{
			object result;
			Invoke(target, name, arg, hasArg, out result);
			return result;
		}

		static bool Invoke(Component target, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			MethodInfo m = Pick(target.GetType(), name, arg, hasArg);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				// A one-parameter method reached without an argument gets null or the type's
				// default, such as false or 0, whereas Unity's SendMessage logs that the function
				// requires a parameter and does not call it.
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return true;
		}

		internal static void Report(Exception e)
		{
			if (RethrowExceptions) ExceptionDispatchInfoThrow(e);
			Exceptions.Add(e);
			Debug.LogException(e);
		}
		static void ExceptionDispatchInfoThrow(Exception e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw(); }

		/// <summary>Calls a message on one behaviour; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Message(Component target, string name, object arg = null, bool hasArg = false)
		{
			object result;
			if (!Invoke(target, name, arg, hasArg, out result)) return false;
			if (result is IEnumerator e && target is MonoBehaviour mb && !mb.m_destroyed) StartCoroutine(mb, e, null);
			return true;
		}

		internal static bool SendTo(GameObject g, string name, object arg)
		{
			if (g == null || !g.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in g.m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed) any |= Message(c, name, arg, arg != null);
			}
			return any;
		}

		internal static void RefreshTree(GameObject g)
		{
			foreach (Component c in g.m_components.ToArray()) c.Refresh();
			foreach (Transform t in g.m_transform.m_children.ToArray()) RefreshTree(t.gameObject);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_method = method };
			if (routine == null) { c.m_done = true; return c; }
			if (owner.m_destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.m_done = true;
				return c;
			}
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0)
				{
					// A coroutine waiting on this one goes on at once, as in Unity.
					Finish(c);
					foreach (Coroutine wc in s_coroutines.ToArray())
					{
						if (wc.m_wait == (object)c && !wc.m_done && !wc.m_owner.m_destroyed && wc.m_owner.gameObject.activeInHierarchy) Advance(wc);
					}
					return;
				}
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Finish(c); Report(e); return; }
				if (c.m_done) return;
				if (!more) { c.m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator ie) { c.m_stack.Push(ie); continue; }
				if (y is Coroutine co && co.m_done) continue;
				c.m_wait = y;
				c.m_frame = Time.s_frame;
				if (y is WaitForSeconds w) c.m_waitUntil = Time.s_time + w.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine c) { c.m_done = true; s_coroutines.Remove(c); }

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is Coroutine co) return co.m_done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			if (c.m_frame >= Time.s_frame) return false;
			if (w is WaitForSeconds) return Time.s_time >= c.m_waitUntil - 1e-5f;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) { Finish(c); continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_owner == (object)owner && (match == null || match(c))) Finish(c);
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj == null) return;
			s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.s_time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_destroyed) return;
			if (o is GameObject g)
			{
				Transform p = g.m_transform.m_parent;
				List<GameObject> tree = new List<GameObject>();
				Collect(g, tree);
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.m_components.ToArray()) if (c is Behaviour b && b.m_running) { b.m_running = false; b.OnEngineDisable(); }
				}
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.m_components.ToArray()) EndComponent(c);
					x.m_destroyed = true;
					s_objects.RemoveAll(o => ReferenceEquals(o, x));
				}
				if (p != null) p.m_children.RemoveAll(t => ReferenceEquals(t, g.m_transform));
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is Behaviour b && b.m_running) { b.m_running = false; b.OnEngineDisable(); }
				EndComponent(c);
				if (c.m_go != null) c.m_go.m_components.RemoveAll(x => ReferenceEquals(x, c));
			}
			else o.m_destroyed = true;
		}

		static void Collect(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform t in g.m_transform.m_children) Collect(t.gameObject, into);
		}

		static void EndComponent(Component c)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, null);
				if (mb.m_awoken) Message(mb, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		// ---- creation and cloning ----
		internal static Component NewComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent asked for a type that is not a concrete Component: " + type);
			try { return (Component)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return (Component)RuntimeHelpers.GetUninitializedObject(type); }
			catch (TargetInvocationException e) { ExceptionDispatchInfoThrow(e.InnerException ?? e); return null; }
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A non-GameObject original is copied shallowly, so its arrays and lists stay
				// shared with the original, whereas Unity's Instantiate gives the copy its own.
				Object copy = (Object)CopyPlain(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
				copy.m_id = new Object().m_id;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CopyTree(src, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.name = src.name + "(Clone)";
			if (position.HasValue) { root.m_transform.position = position.Value; root.m_transform.rotation = rotation.Value; }
			List<GameObject> tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject g in tree) { g.m_inScene = true; s_objects.Add(g); }
			RefreshTree(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag; g.layer = src.layer; g.m_activeSelf = src.m_activeSelf;
			map[src] = g;
			Transform st = src.m_transform, t = g.m_transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = NewComponent(c.GetType());
				n.m_go = g;
				g.m_components.Add(n);
				map[c] = n;
				pairs.Add(c); pairs.Add(n);
			}
			foreach (Transform ch in st.m_children) CopyTree(ch.gameObject, t, map, pairs);
			return g;
		}

		static readonly Type[] s_engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
			// Every instance field below the engine bases is copied, private and non-serialized
			// ones included, whereas Unity's Instantiate copies only serialized fields and leaves
			// the rest at their initializers.
			for (Type t = src.GetType(); t != null && Array.IndexOf(s_engineBases, t) < 0; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		static bool IsFramework(Type t)
		{
			return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
		}

		// Objects inside the cloned hierarchy are remapped; arrays, lists and serializable classes of
		// the game are copied (as Unity's serializer gives the clone its own); the rest is shared.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Array a && a.Rank == 1)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = r;
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				map[v] = r;
				foreach (object e in (IList)v) r.Add(CopyValue(e, map));
				return r;
			}
			// Dictionaries get a new instance holding the same entries, whereas Unity's serializer
			// does not copy dictionaries, so a Unity clone keeps whatever its field initializer
			// made.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return map[v] = Activator.CreateInstance(t, v);
			// Delegates are copied with any target inside the clone remapped to its copy, whereas
			// Unity does not serialize plain delegates, so a Unity clone's delegate fields keep
			// their initializer value.
			if (v is Delegate d)
			{
				Delegate r = null;
				foreach (Delegate one in d.GetInvocationList())
				{
					object target;
					if (one.Target != null && map.TryGetValue(one.Target, out target))
						r = Delegate.Combine(r, Delegate.CreateDelegate(one.GetType(), target, one.Method));
					else r = Delegate.Combine(r, one);
				}
				return r;
			}
			if (!t.IsSerializable) return v;
			for (Type b = t; b != typeof(object); b = b.BaseType) if (IsFramework(b)) return v;
			return CopyPlain(v, map, false);
		}

		static object CopyPlain(object v, Dictionary<object, object> map, bool shallow)
		{
			object r = RuntimeHelpers.GetUninitializedObject(v.GetType());
			map[v] = r;
			for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(r, shallow ? f.GetValue(v) : CopyValue(f.GetValue(v), map));
			}
			return r;
		}

		// ---- levels ----
		internal static void LoadLevelNow(string name)
		{
			foreach (GameObject g in s_objects.ToArray())
			{
				if (!g.m_destroyed && g.m_transform.m_parent == null && !g.m_keep) DestroyNow(g);
			}
			Application.s_levelName = name;
		}

		// Runs at the end of the current frame, or of the next one when called between frames.
		internal static void AfterFrame(Action a) { s_ops.Add(new KeyValuePair<int, Action>(s_inFrame ? Time.s_frame : Time.s_frame + 1, a)); }
	}
}
