using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Facebook picture: the player's (userId empty or the player's own) or a friend's, read from the
/// picture cache and else fetched from the picture's url; with none it shows nothing. RefreshAll
/// redraws every enabled one, as after the player's picture arrives.
/// </summary>
public class UIUserImage : MonoBehaviour
{
	static readonly List<UIUserImage> shown = new List<UIUserImage>();

	public UITexture texture;
	public string userId;

	public static void RefreshAll()
	{
		foreach (UIUserImage image in shown.ToArray())
		{
			image.Refresh();
		}
	}

	public void Show(string userId, string pictureUrl)
	{
		this.userId = userId;
		Refresh();
		if (texture != null && texture.mainTexture == null && !string.IsNullOrEmpty(pictureUrl))
		{
			string uid = userId;
			InitCoroutine.FetchAndShowRemoteImage(pictureUrl, delegate(Texture2D picture)
				{
					FacebookInitialize.Utils.SaveFBImage(uid, picture);
					if (this != null && this.userId == uid)
					{
						Refresh();
					}
				}
			);
		}
	}

	public void Refresh()
	{
		if (texture == null)
		{
			texture = GetComponent<UITexture>();
			if (texture == null)
			{
				return;
			}
		}
		Texture2D picture = null;
		if (string.IsNullOrEmpty(userId) || userId == FacebookInitialize.UserId)
		{
			picture = FacebookInitialize.UserImage;
		}
		if (picture == null && !string.IsNullOrEmpty(userId))
		{
			picture = FacebookInitialize.Utils.GetFBImage(userId);
		}
		// A user whose picture can't be had (yet) shows none, not the one shown before.
		texture.mainTexture = picture;
	}

	void OnEnable()
	{
		shown.Add(this);
		Refresh();
	}

	void OnDisable()
	{
		shown.Remove(this);
	}
}
