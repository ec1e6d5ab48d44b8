// Replacement for UFPS's small helpers: vp_Layer, vp_Utility, vp_MathUtility, vp_TimeUtility.
using UnityEngine;

public static class vp_Layer
{
	/// <summary>Sets the object's layer, and its whole hierarchy's when recursive.</summary>
	public static void Set(GameObject obj, int layer, bool recursive = false)
	{
		if (obj == null)
			return;
		obj.layer = layer;
		if (!recursive)
			return;
		foreach (Transform t in obj.transform)
			Set(t.gameObject, layer, true);
	}
}

public static class vp_Utility
{
	public static UnityEngine.Object Instantiate(UnityEngine.Object original, Vector3 position, Quaternion rotation)
	{
		return UnityEngine.Object.Instantiate(original, position, rotation);
	}
}

public static class vp_MathUtility
{
	/// <summary>Replaces NaN components with those of prevVector (zero by default).</summary>
	public static Vector2 NaNSafeVector2(Vector2 vector, Vector2 prevVector = default(Vector2))
	{
		vector.x = float.IsNaN(vector.x) ? prevVector.x : vector.x;
		vector.y = float.IsNaN(vector.y) ? prevVector.y : vector.y;
		return vector;
	}
}

public static class vp_TimeUtility
{
	private static float s_TimeScaleOnPause = 1f;

	public static float TimeScale
	{
		get { return Time.timeScale; }
	}

	/// <summary>Paused means a time scale of zero; unpausing brings back the scale from before.</summary>
	public static bool Paused
	{
		get { return Time.timeScale == 0f; }
		set
		{
			if (value == Paused)
				return;
			if (value)
			{
				s_TimeScaleOnPause = Time.timeScale;
				Time.timeScale = 0f;
			}
			else
				Time.timeScale = s_TimeScaleOnPause > 0f ? s_TimeScaleOnPause : 1f;
		}
	}
}
