// Replacement of the SmartFox client API (Sfs2X) as the project calls it: one typed value held by an SFSObject or SFSArray.
using System;
using System.Text;

namespace Sfs2X.Entities.Data
{
	// The type names are the ones written on the wire (see Sfs2X.Util.WireCodec).
	internal static class DataType
	{
		internal const string Utf = "utf";
		internal const string Int = "int";
		internal const string Obj = "obj";
		internal const string Arr = "arr";
	}

	internal sealed class SFSDataWrapper
	{
		internal readonly string Type;
		internal readonly object Data;

		internal SFSDataWrapper(string type, object data)
		{
			Type = type;
			Data = data;
		}

		// Returns the value if it was stored with the asked type; a value of another type is a
		// mistake on one side of the wire, so it is reported instead of converted.
		internal object Expect(string type, string where)
		{
			if (Type != type)
			{
				throw new InvalidCastException(where + " holds a value of type " + Type + ", not " + type);
			}
			return Data;
		}

		internal void AppendDump(StringBuilder sb, int depth)
		{
			sb.Append('(').Append(Type).Append(") ");
			if (Data == null)
			{
				sb.Append("null");
			}
			else if (Type == DataType.Obj)
			{
				((SFSObject)Data).AppendDump(sb, depth);
			}
			else if (Type == DataType.Arr)
			{
				((SFSArray)Data).AppendDump(sb, depth);
			}
			else
			{
				sb.Append(Data);
			}
		}

		internal static void Indent(StringBuilder sb, int depth)
		{
			sb.Append('\t', depth);
		}
	}
}
