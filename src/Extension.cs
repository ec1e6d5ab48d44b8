using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// General conversions and list helpers the game's code calls as extensions.
/// </summary>
public static class Extension
{
	/// <summary>
	/// An enum member's number (ItemTypes.RPG gives 2), or a number or numeric text as an int.
	/// </summary>
	public static int ToInt32(this object value)
	{
		var convertible = value as IConvertible;
		if (convertible != null && !(value is string))
		{
			return convertible.ToInt32(CultureInfo.InvariantCulture);
		}
		return (int)double.Parse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A date, a date text ("2014-05-01T12:00:00+0000" as the graph API writes it, turned to UTC)
	/// or seconds since 1970, as a DateTime.
	/// </summary>
	public static DateTime ToDateTime(this object value)
	{
		if (value is DateTime)
		{
			return (DateTime)value;
		}
		string text = value.ToString();
		double seconds;
		if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			return DateTime.SpecifyKind(new DateTime(1970, 1, 1).AddSeconds(seconds), DateTimeKind.Utc);
		}
		return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
	}

	/// <summary>
	/// The elements that match, in random order.
	/// </summary>
	public static List<T> RandomList<T>(this IEnumerable<T> source, Predicate<T> match)
	{
		var list = new List<T>();
		foreach (var item in source)
		{
			if (match(item))
			{
				list.Add(item);
			}
		}
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
		return list;
	}
}
