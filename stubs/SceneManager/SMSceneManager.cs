// Replacement for the scene-manager add-on's SMSceneManager: loads screens and levels through an instantiated transition prefab.
using System;
using UnityEngine;

/// <summary>
/// Ids listed as levels go through LoadLevel, which records progress when LevelProgress is set;
/// each load instantiates the SMTransition prefab, or calls Application.LoadLevel without one.
/// </summary>
public class SMSceneManager
{
	readonly SMSceneConfiguration configuration;

	public SMSceneManager(SMSceneConfiguration configuration)
	{
		this.configuration = configuration ?? new SMSceneConfiguration();
	}

	public string ConfigurationName
	{
		get { return configuration.name; }
	}

	public SMLevelProgress LevelProgress { get; set; }

	// Resources path of a prefab holding an SMTransition; without one the scene loads at once.
	public string TransitionPrefab { get; set; }

	public void LoadScreen(string screenId)
	{
		if (Array.IndexOf(configuration.levels, screenId) >= 0)
		{
			LoadLevel(screenId);
			return;
		}
		if (Array.IndexOf(configuration.screens, screenId) < 0)
		{
			Debug.LogWarning("SceneManager: " + screenId + " is not in configuration " + ConfigurationName);
		}
		Load(screenId);
	}

	public void LoadLevel(string levelId)
	{
		if (LevelProgress != null)
		{
			LevelProgress.LevelStarted(levelId);
		}
		Load(levelId);
	}

	void Load(string sceneName)
	{
		Debug.Log("SceneManager: load " + sceneName);
		GameObject prefab = string.IsNullOrEmpty(TransitionPrefab) ? null : Resources.Load(TransitionPrefab) as GameObject;
		if (prefab != null && prefab.GetComponent<SMTransition>() != null)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
			go.GetComponent<SMTransition>().screenId = sceneName;
			go.SetActive(true);
			return;
		}
		Debug.LogWarning("SceneManager: no transition at " + TransitionPrefab + ", loading directly");
		Application.LoadLevel(sceneName);
	}
}
