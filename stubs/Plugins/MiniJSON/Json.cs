// Stand-in for the MiniJSON plugin (MiniJSON.Json), over System.Text.Json.
// Deserialize gives objects as Dictionary<string,object>, arrays as List<object>, integers as long,
// other numbers as double, strings, bools and null; bad JSON gives null. Serialize writes
// dictionaries as objects, other collections as arrays, numbers, strings, bools and null, and any
// other value as the string of its ToString().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
			{
				Write(writer, obj);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> obj = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					obj[p.Name] = ToObject(p.Value);
				}
				return obj;
			case JsonValueKind.Array:
				List<object> array = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
				{
					array.Add(ToObject(item));
				}
				return array;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long l;
				if (e.TryGetInt64(out l))
				{
					return l;
				}
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			}
			return null;
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
			}
			else if (value is string || value is char || value is Enum)
			{
				writer.WriteStringValue(value.ToString());
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry e in (IDictionary)value)
				{
					writer.WritePropertyName(e.Key.ToString());
					Write(writer, e.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IEnumerable)
			{
				writer.WriteStartArray();
				foreach (object item in (IEnumerable)value)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else if (value is float)
			{
				// A NaN or infinite float or double makes Utf8JsonWriter throw here, so Serialize
				// fails, whereas MiniJSON appends the value's round-trip text and returns a
				// string.
				writer.WriteNumberValue((float)value);
			}
			else if (value is double)
			{
				writer.WriteNumberValue((double)value);
			}
			else if (value is ulong)
			{
				writer.WriteNumberValue((ulong)value);
			}
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
			{
				writer.WriteNumberValue(Convert.ToInt64(value));
			}
			else
			{
				// A decimal reaches this branch and is written as a quoted string, whereas
				// MiniJSON writes a decimal as a number.
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
