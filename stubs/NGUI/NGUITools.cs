// Replacement for NGUI's helpers and text table (NGUITools, Localization).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	/// <summary>No sound is played: the clip's name is logged.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip != null)
		{
			Debug.Log("NGUITools.PlaySound: " + clip.name);
		}
		return null;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	/// <summary>The first T on the object or one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}
}

/// <summary>
/// Text by key from Resources "Localization" (CSV: a header "KEY,English,..." then "key,text,...";
/// quoted cells may hold commas, and \n stands for a new line); the first language's text is used.
/// A key not in the table reads as itself.
/// </summary>
public static class Localization
{
	static Dictionary<string, string[]> mDictionary;

	public static string Get(string key)
	{
		if (key == null)
		{
			return null;
		}
		Load();
		string[] vals;
		if (mDictionary.TryGetValue(key, out vals) && vals.Length > 0)
		{
			return vals[0];
		}
		return key;
	}

	static void Load()
	{
		if (mDictionary != null)
		{
			return;
		}
		mDictionary = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		string text = asset != null ? asset.text : null;
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		List<string> row = new List<string>();
		int pos = text[0] == '\uFEFF' ? 1 : 0;
		bool header = true;
		while (ReadRow(text, ref pos, row))
		{
			if (row.Count == 0 || (row.Count == 1 && row[0].Length == 0))
			{
				continue;
			}
			string[] vals = new string[row.Count - 1];
			for (int i = 1; i < row.Count; ++i)
			{
				vals[i - 1] = row[i].Replace("\\n", "\n");
			}
			if (header)
			{
				header = false;
			}
			else
			{
				mDictionary[row[0]] = vals;
			}
		}
	}

	/// <summary>Reads one CSV row (quoted cells may span lines) into row; false at the end of the text.</summary>
	static bool ReadRow(string text, ref int pos, List<string> row)
	{
		row.Clear();
		if (pos >= text.Length)
		{
			return false;
		}
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		while (pos < text.Length)
		{
			char c = text[pos++];
			if (quoted)
			{
				if (c != '"')
				{
					cell.Append(c);
				}
				else if (pos < text.Length && text[pos] == '"')
				{
					cell.Append('"');
					++pos;
				}
				else
				{
					quoted = false;
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(cell.ToString());
				cell.Length = 0;
			}
			else if (c == '\n')
			{
				break;
			}
			else if (c != '\r')
			{
				cell.Append(c);
			}
		}
		row.Add(cell.ToString());
		return true;
	}
}
