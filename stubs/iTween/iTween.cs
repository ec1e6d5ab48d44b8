// Replacement for iTween: MoveTo and RotateTo run over frames by an iTween component added to the target.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component to the target that waits "delay" seconds, then runs for "time"
/// seconds (Time.deltaTime, or unscaled when "ignoretimescale"), eased by "easetype", and removes
/// itself. "onstart", "onupdate" and "oncomplete" name methods called by SendMessage on their
/// "...target" object (default the target) with "...params". A tween of the same kind on the object
/// is stopped when a new one starts. "orienttopath" and "looptype" are not followed.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeOutExpo
	}

	public string type;
	public bool isRunning;

	Hashtable args;
	float time;
	float delay;
	float elapsed;
	float waited;
	bool local;
	bool realTime;
	EaseType ease;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves to "position" (Vector3 or Transform) or "x"/"y"/"z", local when "islocal".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	/// <summary>Turns to the Euler angles "rotation" (Vector3 or Transform) or "x"/"y"/"z", by the shortest way.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = args;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.local = args.Contains("islocal") ? (bool)args["islocal"] : false;
		t.realTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		object e = args["easetype"];
		t.ease = e is EaseType ? (EaseType)e : e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e, true) : EaseType.easeOutExpo;
	}

	void Update()
	{
		if (args == null)
		{
			return;
		}
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!isRunning)
		{
			waited += dt;
			if (waited < delay)
			{
				return;
			}
			TweenStart();
			dt = 0f;
		}
		elapsed += dt;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Ease(p));
		Call("onupdate");
		if (p >= 1f)
		{
			isRunning = false;
			enabled = false;
			Call("oncomplete");
			Destroy(this);
		}
	}

	void TweenStart()
	{
		isRunning = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.isRunning && other.type == type)
			{
				other.isRunning = false;
				other.enabled = false;
				Destroy(other);
			}
		}
		Transform tr = transform;
		if (type == "move")
		{
			from = local ? tr.localPosition : tr.position;
			to = Target("position", from, false);
		}
		else
		{
			from = local ? tr.localEulerAngles : tr.eulerAngles;
			to = Target("rotation", from, true);
			to = new Vector3(Clerp(from.x, to.x), Clerp(from.y, to.y), Clerp(from.z, to.z));
		}
		Call("onstart");
	}

	Vector3 Target(string key, Vector3 current, bool angles)
	{
		Vector3 v = current;
		object o = args[key];
		if (o is Transform)
		{
			Transform t = (Transform)o;
			v = angles ? (local ? t.localEulerAngles : t.eulerAngles) : (local ? t.localPosition : t.position);
		}
		else if (o is Vector3)
		{
			v = (Vector3)o;
		}
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	/// <summary>The end angle nearest to start, so the turn takes the short way.</summary>
	static float Clerp(float start, float end)
	{
		float diff = Mathf.Repeat(end - start + 180f, 360f) - 180f;
		return start + diff;
	}

	void Apply(float k)
	{
		Vector3 v = from + (to - from) * k;
		Transform tr = transform;
		if (type == "move")
		{
			if (local) tr.localPosition = v; else tr.position = v;
		}
		else
		{
			if (local) tr.localEulerAngles = v; else tr.eulerAngles = v;
		}
	}

	void Call(string key)
	{
		string method = args[key] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
		object param = args[key + "params"];
		if (param != null)
		{
			receiver.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	float Ease(float p)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return -p * (p - 2f);
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : -2f * p * p + 4f * p - 1f;
			case EaseType.easeInSine: return 1f - Mathf.Cos(p * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * p) - 1f);
			case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
			default: return p;
		}
	}
}
