using UnityEngine;

/// <summary>
/// Open a URL when a GameObject is clicked
/// </summary>
public class UIOpenURLOnClick : MonoBehaviour
{
	public string url;

	/// <summary>
	/// Called by message from the UI system; a null or empty url is ignored, so nothing opens until
	/// one is set.
	/// </summary>
	void OnClick()
	{
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
	}
}
