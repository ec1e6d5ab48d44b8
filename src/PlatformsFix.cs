/*
 * Each time the object is enabled, calls fix if Platforms.Is matches the platforms list, or, with
 * reverse set, if it does not; the subclasses then set the local position or scale.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PlatformsFixBase : MonoBehaviour
{
	public bool reverse = false;
	public List<Platform> platforms;

	protected abstract void fix();

	void OnEnable()
	{
		bool isOn = reverse ? !Platforms.Is(platforms.ToArray()) : Platforms.Is(platforms.ToArray());
		if (isOn)
		{
			// This runs on every enable, so the fixed value is applied again each time.
			fix();
		}
	}
}

public class PlatformsFixLocalPosition : PlatformsFixBase
{
	public Vector3 localPosition;

	protected override void fix()
	{
		transform.localPosition = localPosition;
	}
}

public class PlatformsFixLocalScale : PlatformsFixBase
{
	public Vector3 localScale;

	protected override void fix()
	{
		transform.localScale = localScale;
	}
}
