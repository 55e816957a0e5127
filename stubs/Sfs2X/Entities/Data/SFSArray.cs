// Replacement of the SmartFox client API (Sfs2X) as the project calls it: a list that keeps each element with its type.
using System.Collections.Generic;
using System.Text;

namespace Sfs2X.Entities.Data
{
	/// <summary>
	/// Keeps elements as type-tagged wrappers in insertion order; each typed getter throws
	/// InvalidCastException when the element at that index was stored under another type.
	/// </summary>
	public class SFSArray : ISFSArray
	{
		private readonly List<SFSDataWrapper> data = new List<SFSDataWrapper>();

		internal IEnumerable<SFSDataWrapper> Elements
		{
			get { return data; }
		}

		internal void Add(SFSDataWrapper value)
		{
			data.Add(value);
		}

		public int Count
		{
			get { return data.Count; }
		}

		public int Size()
		{
			return data.Count;
		}

		public void AddSFSObject(ISFSObject value)
		{
			Add(new SFSDataWrapper(DataType.Obj, value));
		}

		public void AddSFSArray(ISFSArray value)
		{
			Add(new SFSDataWrapper(DataType.Arr, value));
		}

		public void RemoveElementAt(int index)
		{
			data.RemoveAt(index);
		}

		public object GetElementAt(int index)
		{
			return data[index].Data;
		}

		private object Get(int index, string type)
		{
			return data[index].Expect(type, "index " + index);
		}

		public string GetUtfString(int index)
		{
			return (string)Get(index, DataType.Utf);
		}

		public ISFSObject GetSFSObject(int index)
		{
			return (ISFSObject)Get(index, DataType.Obj);
		}

		public ISFSArray GetSFSArray(int index)
		{
			return (ISFSArray)Get(index, DataType.Arr);
		}

		internal void AppendDump(StringBuilder sb, int depth)
		{
			sb.Append("[\n");
			foreach (SFSDataWrapper element in data)
			{
				SFSDataWrapper.Indent(sb, depth + 1);
				element.AppendDump(sb, depth + 1);
				sb.Append('\n');
			}
			SFSDataWrapper.Indent(sb, depth);
			sb.Append(']');
		}
	}
}
