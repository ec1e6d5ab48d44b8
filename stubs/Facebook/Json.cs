// Replacement for the Facebook SDK's MiniJSON: hands on to System.Text.Json, with MiniJSON's result types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects -> Dictionary<string,object>, arrays -> List<object>, integers -> long,
		// other numbers -> double, plus string, bool and null. Bad JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				// JsonDocument.Parse rejects nesting deeper than 64 levels, comments and trailing
				// commas by default; such input throws JsonException and gives null here.
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return Convert(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						d[p.Name] = Convert(p.Value);
					}
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						l.Add(Convert(item));
					}
					return l;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long n;
					if (e.TryGetInt64(out n))
					{
						return n;
					}
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		// Dictionaries (keys by ToString), lists, strings, bools, numbers; anything else as its string.
		public static string Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
				{
					Write(w, obj);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			if (o == null)
			{
				w.WriteNullValue();
			}
			else if (o is string || o is char || o is Enum)
			{
				w.WriteStringValue(o.ToString());
			}
			else if (o is bool)
			{
				w.WriteBooleanValue((bool)o);
			}
			else if (o is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)o)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
			}
			else if (o is IEnumerable)
			{
				w.WriteStartArray();
				foreach (object item in (IEnumerable)o)
				{
					Write(w, item);
				}
				w.WriteEndArray();
			}
			else if (o is float || o is double || o is decimal)
			{
				w.WriteRawValue(System.Convert.ToDouble(o).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (o is IConvertible && !(o is DateTime))
			{
				w.WriteRawValue(System.Convert.ToInt64(o).ToString(CultureInfo.InvariantCulture));
			}
			else
			{
				w.WriteStringValue(o.ToString());
			}
		}
	}
}
