// Replacement for the scene-manager add-on's level progress: the current level and the played ones, kept in PlayerPrefs.
using UnityEngine;

public class SMLevelProgress
{
	readonly string prefix;

	public SMLevelProgress(string configurationName)
	{
		prefix = "SMLevelProgress." + configurationName + ".";
	}

	public string CurrentLevelId
	{
		get { return PlayerPrefs.GetString(prefix + "current", ""); }
		set { PlayerPrefs.SetString(prefix + "current", value); }
	}

	public void LevelStarted(string levelId)
	{
		CurrentLevelId = levelId;
		PlayerPrefs.SetInt(prefix + "played." + levelId, 1);
	}
}
