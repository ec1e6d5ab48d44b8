// Replacement for iTween: MoveTo and RotateTo run over frames by an iTween component added to the target.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component to the target that waits "delay" seconds, then runs for "time"
/// seconds (Time.deltaTime), eased in and out (easeInOutSine, the only ease asked for), and removes
/// itself. A tween of the same kind on the object is stopped when a new one starts. "orienttopath"
/// and "looptype" are not followed.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInOutSine
	}

	string type;
	bool isRunning;

	Hashtable args;
	float time;
	float delay;
	float elapsed;
	float waited;
	bool local;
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

	/// <summary>Moves to "position" (a Vector3), local when "islocal".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	/// <summary>Turns to the Euler angles "rotation" (a Vector3), by the shortest way.</summary>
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
	}

	void Update()
	{
		if (args == null)
		{
			return;
		}
		float dt = Time.deltaTime;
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
		Apply(-0.5f * (Mathf.Cos(Mathf.PI * p) - 1f));
		if (p >= 1f)
		{
			isRunning = false;
			enabled = false;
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
			to = Target("position", from);
		}
		else
		{
			from = local ? tr.localEulerAngles : tr.eulerAngles;
			to = Target("rotation", from);
			to = new Vector3(Clerp(from.x, to.x), Clerp(from.y, to.y), Clerp(from.z, to.z));
		}
	}

	Vector3 Target(string key, Vector3 current)
	{
		object o = args[key];
		return o is Vector3 ? (Vector3)o : current;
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
}
