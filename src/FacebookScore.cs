/*
 * Fills one leaderboard row from a friend's dictionary, writing only to the labels and the image
 * that are assigned. Read turns any entry into invariant-culture text, so a missing or null key
 * reads as empty and the score then counts as none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One row of FacebookScores: rank, friend's name, score ("-" for a friend with none, value -1) and
/// picture.
/// </summary>
public class FacebookScore : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel scoreLabel;
	public UIUserImage userImage;

	public void Initialize(int index, Dictionary<string, object> info)
	{
		string value = Read(info, "value");
		long score = string.IsNullOrEmpty(value) ? -1 : (long)Convert.ToDouble(value, CultureInfo.InvariantCulture);
		if (rankLabel != null)
		{
			rankLabel.text = (index + 1).ToString();
		}
		if (nameLabel != null)
		{
			nameLabel.text = Read(info, "name");
		}
		if (scoreLabel != null)
		{
			scoreLabel.text = score < 0 ? "-" : score.ToString();
		}
		if (userImage != null)
		{
			userImage.Show(Read(info, "user_id"), Read(info, "pic_square"));
		}
	}

	static string Read(Dictionary<string, object> info, string key)
	{
		object value;
		if (info.TryGetValue(key, out value) && value != null)
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		return string.Empty;
	}
}
