// Replacement of the SmartFox client API (Sfs2X) as the project calls it: a key/value object that keeps each value with its type.
using System.Collections.Generic;
using System.Text;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// Maps each key to a type-tagged wrapper, a repeated Put replacing the old one; a missing key
	/// reads as null, or 0 from GetInt, while a key of another type throws InvalidCastException.
	/// </summary>
	public class SFSObject : ISFSObject
	{
		private readonly Dictionary<string, SFSDataWrapper> data = new Dictionary<string, SFSDataWrapper>();

		internal IEnumerable<KeyValuePair<string, SFSDataWrapper>> Entries
		{
			get { return data; }
		}

		internal void Put(string key, SFSDataWrapper value)
		{
			data[key] = value;
		}

		public void PutUtfString(string key, string value)
		{
			Put(key, new SFSDataWrapper(DataType.Utf, value));
		}

		public void PutInt(string key, int value)
		{
			Put(key, new SFSDataWrapper(DataType.Int, value));
		}

		public void PutSFSObject(string key, ISFSObject value)
		{
			Put(key, new SFSDataWrapper(DataType.Obj, value));
		}

		public void PutSFSArray(string key, ISFSArray value)
		{
			Put(key, new SFSDataWrapper(DataType.Arr, value));
		}

		// A missing key gives null (or 0 for an int).
		private object Get(string key, string type)
		{
			SFSDataWrapper value;
			if (!data.TryGetValue(key, out value))
			{
				return null;
			}
			return value.Expect(type, "key " + key);
		}

		public string GetUtfString(string key)
		{
			return (string)Get(key, DataType.Utf);
		}

		public int GetInt(string key)
		{
			object value = Get(key, DataType.Int);
			return value == null ? 0 : (int)value;
		}

		public ISFSObject GetSFSObject(string key)
		{
			return (ISFSObject)Get(key, DataType.Obj);
		}

		public ISFSArray GetSFSArray(string key)
		{
			return (ISFSArray)Get(key, DataType.Arr);
		}

		public string GetDump()
		{
			StringBuilder sb = new StringBuilder();
			AppendDump(sb, 0);
			return sb.ToString();
		}

		internal void AppendDump(StringBuilder sb, int depth)
		{
			sb.Append("{\n");
			foreach (KeyValuePair<string, SFSDataWrapper> entry in data)
			{
				SFSDataWrapper.Indent(sb, depth + 1);
				sb.Append(entry.Key).Append(": ");
				entry.Value.AppendDump(sb, depth + 1);
				sb.Append('\n');
			}
			SFSDataWrapper.Indent(sb, depth);
			sb.Append('}');
		}
	}
}
