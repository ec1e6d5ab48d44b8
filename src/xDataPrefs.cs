using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Typed values over PlayerPrefs, each stored under "group.key": int, float, bool (as an int) and
/// string as themselves; long, DateTime, enums and other simple values as invariant text; class
/// instances as XmlSerializer text under "Class.key". A key never written gives the default.
/// </summary>
public static class xDataPrefs
{
	static string Key(string group, string key)
	{
		return group + "." + key;
	}

	public static T Get<T>(string group, string key)
	{
		return Get<T>(group, key, default(T));
	}

	public static T Get<T>(string group, string key, T defaultValue)
	{
		string k = Key(group, key);
		if (!PlayerPrefs.HasKey(k))
		{
			return defaultValue;
		}
		Type t = typeof(T);
		try
		{
			if (t == typeof(int))
			{
				return (T)(object)PlayerPrefs.GetInt(k);
			}
			if (t == typeof(float))
			{
				return (T)(object)PlayerPrefs.GetFloat(k);
			}
			if (t == typeof(bool))
			{
				return (T)(object)(PlayerPrefs.GetInt(k) != 0);
			}
			string text = PlayerPrefs.GetString(k);
			if (t == typeof(string))
			{
				return (T)(object)text;
			}
			if (t == typeof(DateTime))
			{
				return (T)(object)DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
			}
			if (t.IsEnum)
			{
				return (T)Enum.Parse(t, text);
			}
			if (typeof(IConvertible).IsAssignableFrom(t))
			{
				return (T)Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
			}
			return FromXml<T>(text);
		}
		catch (Exception e)
		{
			Debug.LogWarning(string.Format("xDataPrefs: can't read {0}: {1}", k, e.Message));
			return defaultValue;
		}
	}

	public static void Set<T>(string group, string key, T value)
	{
		string k = Key(group, key);
		object v = value;
		if (v == null)
		{
			PlayerPrefs.DeleteKey(k);
		}
		else if (v is int)
		{
			PlayerPrefs.SetInt(k, (int)v);
		}
		else if (v is float)
		{
			PlayerPrefs.SetFloat(k, (float)v);
		}
		else if (v is bool)
		{
			PlayerPrefs.SetInt(k, (bool)v ? 1 : 0);
		}
		else if (v is string)
		{
			PlayerPrefs.SetString(k, (string)v);
		}
		else if (v is DateTime)
		{
			PlayerPrefs.SetString(k, ((DateTime)v).ToBinary().ToString(CultureInfo.InvariantCulture));
		}
		else if (v is Enum)
		{
			PlayerPrefs.SetString(k, v.ToString());
		}
		else if (v is IConvertible)
		{
			PlayerPrefs.SetString(k, ((IConvertible)v).ToString(CultureInfo.InvariantCulture));
		}
		else
		{
			PlayerPrefs.SetString(k, ToXml(value));
		}
	}

	/// <summary>
	/// The stored instance, or default(T) when none is stored or it can't be read.
	/// </summary>
	public static T GetClassInstance<T>(string key)
	{
		T value = default(T);
		GetClassInstance<T>(key, ref value);
		return value;
	}

	/// <summary>
	/// Replaces value with the stored instance and returns true; leaves it as it was and returns
	/// false when none is stored or it can't be read.
	/// </summary>
	public static bool GetClassInstance<T>(string key, ref T value)
	{
		string k = Key("Class", key);
		if (!PlayerPrefs.HasKey(k))
		{
			return false;
		}
		try
		{
			value = FromXml<T>(PlayerPrefs.GetString(k));
			return true;
		}
		catch (Exception e)
		{
			Debug.LogWarning(string.Format("xDataPrefs: can't read {0}: {1}", k, e.Message));
			return false;
		}
	}

	public static void SetClassInstance<T>(string key, T value)
	{
		Set<string>("Class", key, value == null ? null : ToXml(value));
	}

	public static string ToXml<T>(T value)
	{
		using (var writer = new StringWriter(CultureInfo.InvariantCulture))
		{
			new XmlSerializer(typeof(T)).Serialize(writer, value);
			return writer.ToString();
		}
	}

	public static T FromXml<T>(string xml)
	{
		using (var reader = new StringReader(xml))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}
}
