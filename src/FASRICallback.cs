using UnityEngine;

/// <summary>
/// Receives the texture that InitCoroutine.FetchAndShowRemoteImage downloaded.
/// </summary>
public delegate void FASRICallback(Texture2D texture);
