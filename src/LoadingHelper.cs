/*
 * Persists across scene changes and loads the scene named in `LoadingManager.loadingSceneName`
 * asynchronously, showing one randomly chosen object meanwhile. It calls the optional `onLoading`,
 * `onLoaded` and `afterLoaded` callbacks in that order and discards any exception they throw. When
 * `shouLoadNext` is false it holds before `afterLoaded` until that flag turns true. It then
 * destroys itself and clears the scene name.
 */
using UnityEngine;
using System.Collections;

public class LoadingHelper : MonoBehaviour
{
    public GameObject[] trips;

    private IEnumerator Start()
    {
        // Without this, the coroutine would die when the loaded scene replaces the current one.
        DontDestroyOnLoad(gameObject);
        if (trips != null && trips.Length > 0)
        {
            // The integer `Random.Range` excludes its upper bound, so three trips give index 0, 1
            // or 2.
            trips[UnityEngine.Random.Range(0, trips.Length)].SetActive(true);
        }
        // With no requested scene, the start scene is loaded and the helper will wait for
        // `shouLoadNext`.
        if (LoadingManager.loadingSceneName == null)
        {
            LoadingManager.loadingSceneName = GameScene.RealStartScene.ToString();
            LoadingManager.shouLoadNext = false;
        }
        AsyncOperation async = Application.LoadLevelAsync(LoadingManager.loadingSceneName);
        // Yielding the operation resumes the coroutine once loading has finished.
        yield return async;
        if (LoadingManager.onLoading != null)
        {
            try
            {
                LoadingManager.onLoading();
            }
            catch
            {

            }
        }
        while (!async.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (LoadingManager.onLoaded != null)
        {
            try
            {
                LoadingManager.onLoaded();
            }
            catch
            {

            }
        }
        if (!LoadingManager.shouLoadNext)
        {
            // Polls once per frame; a throw while reading the flag also ends the wait.
            bool wait = true;
            do
            {
                try
                {
                    wait = !LoadingManager.shouLoadNext;
                }
                catch
                {
                    wait = false;
                }
                if (wait)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            while (wait);
        }
        if (LoadingManager.afterLoaded != null)
        {
            try
            {
                LoadingManager.afterLoaded();
            }
            catch
            {

            }
        }
        Destroy(gameObject);
        // Cleared after destroying so the next helper without a requested scene falls back to the
        // start scene.
        LoadingManager.loadingSceneName = null;
    }
}
