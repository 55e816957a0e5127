// Replacement of the SmartFox client API (Sfs2X) as the project calls it: the wire codec shared by the client and the server stand-in.
//
// Protocol: TCP, UTF-8, one JSON object per line ("\n" ends a message).
// A typed object (SFSObject) is a JSON object whose every value is {"t":<type>,"v":<value>}, with
// type "utf" (string or null), "int" (number), "obj" (typed object or null) or "arr" (JSON array of
// {"t","v"} elements, or null), so each value comes back with the type it was put with.
// Messages, each with "op":
//   client -> server  {"op":"login","user":s,"pass":s,"zone":s}
//                     {"op":"logout"}
//                     {"op":"ext","cmd":s,"params":<typed object>}
//                     {"op":"ping","id":n}
//   server -> client  {"op":"login","user":s,"zone":s,"guest":b}
//                     {"op":"loginError","message":s,"code":n}
//                     {"op":"logout"}
//                     {"op":"ext","cmd":s,"params":<typed object>}
//                     {"op":"pong","id":n}   (answers the ping with the same id)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
	public static class WireCodec
	{
		// A typed object as JSON, on one line.
		public static string Encode(ISFSObject obj)
		{
			return Write(w => WriteObject(w, obj));
		}

		// A typed object from JSON. Throws FormatException if the text is not one.
		public static ISFSObject Decode(string json)
		{
			return Parse(json, ReadObject);
		}

		public static string Login(string user, string pass, string zone)
		{
			return Write(w =>
			{
				w.WriteStartObject();
				w.WriteString("op", "login");
				w.WriteString("user", user);
				w.WriteString("pass", pass);
				w.WriteString("zone", zone);
				w.WriteEndObject();
			});
		}

		public static string LoginReply(string user, string zone, bool guest)
		{
			return Write(w =>
			{
				w.WriteStartObject();
				w.WriteString("op", "login");
				w.WriteString("user", user);
				w.WriteString("zone", zone);
				w.WriteBoolean("guest", guest);
				w.WriteEndObject();
			});
		}

		public static string LoginError(string message, int code)
		{
			return Write(w =>
			{
				w.WriteStartObject();
				w.WriteString("op", "loginError");
				w.WriteString("message", message);
				w.WriteNumber("code", code);
				w.WriteEndObject();
			});
		}

		// The same message both ways: the request, and the server's answer to it.
		public static string Logout()
		{
			return Write(w =>
			{
				w.WriteStartObject();
				w.WriteString("op", "logout");
				w.WriteEndObject();
			});
		}

		// The same message both ways: an extension request, and an extension response.
		public static string Extension(string cmd, ISFSObject parameters)
		{
			return Write(w =>
			{
				w.WriteStartObject();
				w.WriteString("op", "ext");
				w.WriteString("cmd", cmd);
				w.WritePropertyName("params");
				WriteObject(w, parameters);
				w.WriteEndObject();
			});
		}

		public static string Ping(int id)
		{
			return IdMessage("ping", id);
		}

		public static string Pong(int id)
		{
			return IdMessage("pong", id);
		}

		// Any message of either direction. Fields the message does not carry stay null (or 0/false).
		// Throws FormatException if the line is not a message.
		public static WireMessage Read(string line)
		{
			return Parse(line, root =>
			{
				WireMessage message = new WireMessage();
				message.Op = root.GetProperty("op").GetString();
				JsonElement field;
				if (root.TryGetProperty("user", out field))
				{
					message.User = field.GetString();
				}
				if (root.TryGetProperty("pass", out field))
				{
					message.Pass = field.GetString();
				}
				if (root.TryGetProperty("zone", out field))
				{
					message.Zone = field.GetString();
				}
				if (root.TryGetProperty("guest", out field))
				{
					message.Guest = field.GetBoolean();
				}
				if (root.TryGetProperty("message", out field))
				{
					message.Message = field.GetString();
				}
				if (root.TryGetProperty("code", out field))
				{
					message.Code = field.GetInt32();
				}
				if (root.TryGetProperty("cmd", out field))
				{
					message.Cmd = field.GetString();
				}
				if (root.TryGetProperty("params", out field))
				{
					message.Params = ReadObject(field);
				}
				if (root.TryGetProperty("id", out field))
				{
					message.Id = field.GetInt32();
				}
				return message;
			});
		}

		private static string IdMessage(string op, int id)
		{
			return Write(w =>
			{
				w.WriteStartObject();
				w.WriteString("op", op);
				w.WriteNumber("id", id);
				w.WriteEndObject();
			});
		}

		private static string Write(Action<Utf8JsonWriter> body)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					body(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		// Null parameters are written as an empty object.
		private static void WriteObject(Utf8JsonWriter w, ISFSObject obj)
		{
			w.WriteStartObject();
			foreach (KeyValuePair<string, SFSDataWrapper> entry in AsSFSObject(obj ?? new SFSObject()).Entries)
			{
				w.WritePropertyName(entry.Key);
				WriteValue(w, entry.Value);
			}
			w.WriteEndObject();
		}

		private static void WriteValue(Utf8JsonWriter w, SFSDataWrapper value)
		{
			w.WriteStartObject();
			w.WriteString("t", value.Type);
			w.WritePropertyName("v");
			if (value.Data == null)
			{
				w.WriteNullValue();
			}
			else if (value.Type == DataType.Utf)
			{
				w.WriteStringValue((string)value.Data);
			}
			else if (value.Type == DataType.Int)
			{
				w.WriteNumberValue((int)value.Data);
			}
			else if (value.Type == DataType.Obj)
			{
				WriteObject(w, (ISFSObject)value.Data);
			}
			else
			{
				w.WriteStartArray();
				foreach (SFSDataWrapper element in AsSFSArray((ISFSArray)value.Data).Elements)
				{
					WriteValue(w, element);
				}
				w.WriteEndArray();
			}
			w.WriteEndObject();
		}

		private static SFSObject AsSFSObject(ISFSObject obj)
		{
			SFSObject sfsObject = obj as SFSObject;
			if (sfsObject == null)
			{
				throw new ArgumentException("only an SFSObject can be encoded");
			}
			return sfsObject;
		}

		private static SFSArray AsSFSArray(ISFSArray array)
		{
			SFSArray sfsArray = array as SFSArray;
			if (sfsArray == null)
			{
				throw new ArgumentException("only an SFSArray can be encoded");
			}
			return sfsArray;
		}

		private static T Parse<T>(string json, Func<JsonElement, T> read)
		{
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return read(document.RootElement);
				}
			}
			catch (JsonException e)
			{
				throw new FormatException("not JSON: " + e.Message, e);
			}
			catch (InvalidOperationException e)
			{
				throw new FormatException("a field has the wrong kind of value: " + e.Message, e);
			}
			catch (KeyNotFoundException e)
			{
				throw new FormatException("a field is missing: " + e.Message, e);
			}
		}

		private static SFSObject ReadObject(JsonElement element)
		{
			SFSObject obj = new SFSObject();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				obj.Put(property.Name, ReadValue(property.Value));
			}
			return obj;
		}

		private static SFSArray ReadArray(JsonElement element)
		{
			SFSArray array = new SFSArray();
			foreach (JsonElement item in element.EnumerateArray())
			{
				array.Add(ReadValue(item));
			}
			return array;
		}

		private static SFSDataWrapper ReadValue(JsonElement element)
		{
			string type = element.GetProperty("t").GetString();
			JsonElement value = element.GetProperty("v");
			bool isNull = value.ValueKind == JsonValueKind.Null;
			switch (type)
			{
				case DataType.Utf:
					return new SFSDataWrapper(type, value.GetString());
				case DataType.Int:
					return new SFSDataWrapper(type, value.GetInt32());
				case DataType.Obj:
					return new SFSDataWrapper(type, isNull ? null : ReadObject(value));
				case DataType.Arr:
					return new SFSDataWrapper(type, isNull ? null : ReadArray(value));
				default:
					throw new FormatException("unknown value type: " + type);
			}
		}
	}
}
