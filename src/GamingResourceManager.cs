using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a round's assets through Resources and keeps them: a component type (Transform, ...) is
/// taken from the loaded prefab; a destroyed cached asset is loaded again.
/// </summary>
public static class GamingResourceManager
{
	static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

	public static T Load<T>(string path) where T : Object
	{
		string key = typeof(T).Name + ":" + path;
		Object cached;
		if (cache.TryGetValue(key, out cached) && cached != null)
		{
			return cached as T;
		}

		T asset;
		if (typeof(Component).IsAssignableFrom(typeof(T)))
		{
			var go = Resources.Load(path, typeof(GameObject)) as GameObject;
			asset = go == null ? null : go.GetComponent(typeof(T)) as T;
		}
		else
		{
			asset = Resources.Load(path, typeof(T)) as T;
		}

		if (asset == null)
		{
			Debug.LogWarning("GamingResourceManager: nothing at " + path);
		}
		else
		{
			cache[key] = asset;
		}
		return asset;
	}
}
