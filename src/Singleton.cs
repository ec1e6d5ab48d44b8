using UnityEngine;

/// <summary>
/// The one T of the game: the T already in the scene, or else a new GameObject named after T that
/// holds one and is kept across scene loads. A destroyed instance counts as none, so the next read
/// finds or makes another.
/// </summary>
public static class Singleton<T> where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)Object.FindObjectOfType(typeof(T));
				if (instance == null)
				{
					// Made inactive so that the field is set before T's Awake runs: an Awake that
					// reads Instance then finds itself.
					var go = new GameObject(typeof(T).Name);
					go.SetActive(false);
					instance = go.AddComponent<T>();
					Object.DontDestroyOnLoad(go);
					go.SetActive(true);
				}
			}
			return instance;
		}
	}
}
