// Stand-in for the Facebook SDK's MiniJSON (outside library, absent here): JSON through System.Text.Json, as Dictionary<string,object>/List<object>/long/double/string/bool.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (var doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var x in e.EnumerateArray()) list.Add(Read(x));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			switch (o)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case IDictionary d:
					w.WriteStartObject();
					foreach (DictionaryEntry en in d) { w.WritePropertyName(en.Key.ToString()); Write(w, en.Value); }
					w.WriteEndObject();
					break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (var x in list) Write(w, x);
					w.WriteEndArray();
					break;
				case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(o)); break;
				case ulong u: w.WriteNumberValue(u); break;
				case float or double or decimal: w.WriteNumberValue(Convert.ToDouble(o)); break;
				default: w.WriteStringValue(o.ToString()); break;
			}
		}
	}
}
