using UnityEngine;
using System;

/// <summary>
/// Scenes load through one lazily created scene manager with a fade transition.
/// </summary>
public class LoadingManager {
    public static string loadingSceneName;
    static LoadingManager instance;
    public static bool shouLoadNext = false;    

    //delegate for loading events
    public static Action onLoading;
    public static Action onLoaded;
    public static Action afterLoaded;

    public static LoadingManager Instance {
        get {
            if (instance == null) {
                instance = new LoadingManager ();               
            }
            return instance;
        }
    }

    SMSceneManager sceneManager;

    /// <summary>
    /// Reads the scene configuration once, on first use of Instance; every later load reuses this
    /// manager.
    /// </summary>
    public LoadingManager () {
        //load config
        SMSceneConfiguration configuration = SMSceneConfigurationLoader.LoadActiveConfiguration ("SceneManager/Config1");
        sceneManager = new SMSceneManager(configuration);
        // Present config shows how to laod scenes that where configured using the Config Window in the SceneManager
        sceneManager.LevelProgress = new SMLevelProgress (sceneManager.ConfigurationName);
        sceneManager.TransitionPrefab = "Transitions/SMFadeTransition";
    }
    //load a senen with loading indicator
    public static void LoadLevel (string sceneName, bool shouShowNextImmediately = true, Action _onLoading = null, Action _onLoaded = null, Action _afterLoaded = null) {
		SceneManagerLoadScene(sceneName);
    }

	public static void SceneManagerLoadScene( string sceneName ){
		Instance.sceneManager.LoadScreen(sceneName);
	}

}
