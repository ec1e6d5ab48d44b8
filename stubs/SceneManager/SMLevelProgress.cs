// Replacement for the scene-manager add-on's level progress: the current level and the played ones, kept in PlayerPrefs.
using UnityEngine;

public class SMLevelProgress
{
	readonly string prefix;

	public SMLevelProgress(string configurationName)
	{
		prefix = "SMLevelProgress." + configurationName + ".";
	}

	public void LevelStarted(string levelId)
	{
		PlayerPrefs.SetString(prefix + "current", levelId);
		PlayerPrefs.SetInt(prefix + "played." + levelId, 1);
	}
}
