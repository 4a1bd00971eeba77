// Stand-in for the MiniJSON plug-in: Json.Deserialize/Serialize handing on to System.Text.Json.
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
		// object -> Dictionary<string, object>, array -> List<object>, whole number -> long, other number -> double,
		// string, bool, null. Text that is not JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try {
				using (var doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (var p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
				return list;
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
				Write(writer, obj);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static void Write(Utf8JsonWriter w, object obj)
		{
			if (obj == null) w.WriteNullValue();
			else if (obj is string) w.WriteStringValue((string)obj);
			else if (obj is bool) w.WriteBooleanValue((bool)obj);
			else if (obj is IDictionary) {
				w.WriteStartObject();
				foreach (DictionaryEntry e in (IDictionary)obj) {
					w.WritePropertyName(e.Key.ToString());
					Write(w, e.Value);
				}
				w.WriteEndObject();
			} else if (obj is IList) {
				w.WriteStartArray();
				foreach (var item in (IList)obj) Write(w, item);
				w.WriteEndArray();
			} else if (obj is float) w.WriteNumberValue((float)obj);
			else if (obj is double || obj is decimal) w.WriteNumberValue(Convert.ToDouble(obj));
			else if (obj is int || obj is long || obj is short || obj is byte || obj is sbyte || obj is uint || obj is ushort || obj is ulong)
				w.WriteNumberValue(Convert.ToInt64(obj));
			else w.WriteStringValue(obj.ToString());
		}
	}
}
