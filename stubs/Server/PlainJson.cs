// Stand-in of the game server: turns the plain JSON of a pushed event (or a list of strings) into the typed SFSObject (SFSArray) the wire carries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Server
{
	public static class PlainJson
	{
		// A JSON object to an SFSObject: strings (and null) become utf strings, whole numbers that
		// fit an int become ints, objects and arrays stay objects and arrays. The wire has no other
		// types, so true/false and fractions are refused (ArgumentException); send them as strings.
		public static ISFSObject ToSFSObject(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
			{
				return new SFSObject();
			}
			JsonDocument document;
			try
			{
				document = JsonDocument.Parse(json);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("not JSON: " + e.Message, e);
			}
			using (document)
			{
				if (document.RootElement.ValueKind != JsonValueKind.Object)
				{
					throw new ArgumentException("the parameters must be a JSON object");
				}
				using (MemoryStream stream = new MemoryStream())
				{
					using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
					{
						WriteObject(writer, document.RootElement, "");
					}
					// The typed JSON of Sfs2X.Util.WireCodec, read back by its own decoder.
					return WireCodec.Decode(Encoding.UTF8.GetString(stream.ToArray()));
				}
			}
		}

		// Strings as an SFSArray of utf strings (the client API has no call that adds one).
		public static ISFSArray ToSFSArray(IEnumerable<string> values)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					writer.WriteStartObject();
					writer.WriteStartArray("a");
					foreach (string value in values)
					{
						writer.WriteStringValue(value);
					}
					writer.WriteEndArray();
					writer.WriteEndObject();
				}
				return ToSFSObject(Encoding.UTF8.GetString(stream.ToArray())).GetSFSArray("a");
			}
		}

		private static void WriteObject(Utf8JsonWriter w, JsonElement element, string path)
		{
			w.WriteStartObject();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				w.WritePropertyName(property.Name);
				WriteValue(w, property.Value, path + "/" + property.Name);
			}
			w.WriteEndObject();
		}

		private static void WriteValue(Utf8JsonWriter w, JsonElement value, string path)
		{
			w.WriteStartObject();
			switch (value.ValueKind)
			{
				case JsonValueKind.String:
					w.WriteString("t", "utf");
					w.WriteString("v", value.GetString());
					break;
				case JsonValueKind.Null:
					w.WriteString("t", "utf");
					w.WriteNull("v");
					break;
				case JsonValueKind.Number:
					int number;
					if (!value.TryGetInt32(out number))
					{
						throw new ArgumentException(path + ": " + value.GetRawText() + " is not an int; the wire carries only ints and strings");
					}
					w.WriteString("t", "int");
					w.WriteNumber("v", number);
					break;
				case JsonValueKind.Object:
					w.WriteString("t", "obj");
					w.WritePropertyName("v");
					WriteObject(w, value, path);
					break;
				case JsonValueKind.Array:
					w.WriteString("t", "arr");
					w.WritePropertyName("v");
					w.WriteStartArray();
					int index = 0;
					foreach (JsonElement item in value.EnumerateArray())
					{
						WriteValue(w, item, path + "[" + index++ + "]");
					}
					w.WriteEndArray();
					break;
				default:
					throw new ArgumentException(path + ": " + value.GetRawText() + " has no type on the wire; send it as a string");
			}
			w.WriteEndObject();
		}
	}
}
