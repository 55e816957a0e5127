// Replacement of the SmartFox client API (Sfs2X) as the project calls it: one message read by WireCodec.Read.
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
	public sealed class WireMessage
	{
		public string Op { get; internal set; }
		public string User { get; internal set; }
		public string Pass { get; internal set; }
		public string Zone { get; internal set; }
		public bool Guest { get; internal set; }
		public string Message { get; internal set; }
		public int Code { get; internal set; }
		public string Cmd { get; internal set; }
		public ISFSObject Params { get; internal set; }
		public int Id { get; internal set; }
	}
}
