using UnityEngine;

public static class Platforms
{
	/// <summary>
	/// The platform the game runs on, from Application.platform.
	/// </summary>
	public static Platform Current
	{
		get
		{
			switch (Application.platform)
			{
			case RuntimePlatform.Android:
				return Platform.Android;
			case RuntimePlatform.IPhonePlayer:
				return Platform.IOS;
			default:
				return Platform.Other;
			}
		}
	}

	/// <summary>
	/// True when the current platform is one of those given.
	/// </summary>
	public static bool Is(params Platform[] platforms)
	{
		return System.Array.IndexOf(platforms, Current) >= 0;
	}
}
