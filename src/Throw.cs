using UnityEngine;

/// <summary>
/// Ballistics of a jump under gravity: p(t) = start + v t + g t^2 / 2.
/// </summary>
public static class Throw
{
	public static Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

	/// <summary>
	/// The least launch speed that reaches the destination, v^2 = g (h + sqrt(h^2 + d^2)) for a
	/// rise h over a flat distance d, raised by one percent so the launch stays solvable in floats.
	/// </summary>
	public static float ComputeMinSpeed(Vector3 start, Vector3 destination)
	{
		float g = Gravity.magnitude;
		Vector3 delta = destination - start;
		float h = -Vector3.Dot(delta, Gravity) / g;
		float d = (delta - Gravity / g * -h).magnitude;
		return Mathf.Sqrt(g * (h + Mathf.Sqrt(h * h + d * d))) * 1.01f;
	}

	/// <summary>
	/// The launch velocity of the given speed that reaches the destination on the flatter arc.
	/// With T = t^2, |delta - g T / 2|^2 = speed^2 T is the quadratic
	/// (|g|^2 / 4) T^2 - (delta.g + speed^2) T + |delta|^2 = 0, solved with Roots; the shortest
	/// flight is taken. False when the speed can't reach it.
	/// </summary>
	public static bool ComputeVelocity(Vector3 start, Vector3 destination, float speed, ref Vector3 velocity)
	{
		Vector3 delta = destination - start;
		float[] x = new float[2];
		int count = Roots.Quadratic(Gravity.sqrMagnitude / 4f, -(Vector3.Dot(delta, Gravity) + speed * speed), delta.sqrMagnitude, x);
		float best = float.MaxValue;
		for (int i = 0; i < count; i++)
		{
			if (x[i] > Roots.ZERO_EPS && x[i] < best)
			{
				best = x[i];
			}
		}
		if (best == float.MaxValue)
		{
			return false;
		}
		float t = Mathf.Sqrt(best);
		velocity = delta / t - Gravity * (t / 2f);
		return true;
	}

	/// <summary>
	/// The flight time to the destination: the flat distance over the flat speed, or for an
	/// upright throw the later root of the height equation.
	/// </summary>
	public static float ComputeDuration(Vector3 start, Vector3 destination, Vector3 velocity)
	{
		Vector3 up = -Gravity.normalized;
		Vector3 delta = destination - start;
		Vector3 flatDelta = delta - up * Vector3.Dot(delta, up);
		Vector3 flatVelocity = velocity - up * Vector3.Dot(velocity, up);
		if (flatVelocity.magnitude > Roots.ZERO_EPS)
		{
			return flatDelta.magnitude / flatVelocity.magnitude;
		}
		float[] x = new float[2];
		int count = Roots.Quadratic(-Gravity.magnitude / 2f, Vector3.Dot(velocity, up), -Vector3.Dot(delta, up), x);
		float duration = 0f;
		for (int i = 0; i < count; i++)
		{
			duration = Mathf.Max(duration, x[i]);
		}
		return duration;
	}

	public static Vector3 ComputePosition(Vector3 start, Vector3 velocity, float time)
	{
		return start + velocity * time + Gravity * (time * time / 2f);
	}
}
