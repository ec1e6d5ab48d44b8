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
			switch (Application.platform.ToString())
			{
			case "Android":
				return Platform.Android;
			case "IPhonePlayer":
				return Platform.IOS;
			case "WP8Player":
				return Platform.WP8;
			case "WindowsEditor":
			case "OSXEditor":
			case "LinuxEditor":
				return Platform.Editor;
			case "WindowsPlayer":
			case "OSXPlayer":
			case "LinuxPlayer":
				return Platform.Standalone;
			case "WindowsWebPlayer":
			case "OSXWebPlayer":
				return Platform.Web;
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
		if (platforms == null)
		{
			return false;
		}
		Platform current = Current;
		for (int i = 0; i < platforms.Length; i++)
		{
			if (platforms[i] == current)
			{
				return true;
			}
		}
		return false;
	}
}
