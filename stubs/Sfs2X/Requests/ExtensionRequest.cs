// Replacement of the SmartFox client API (Sfs2X) as the project calls it: a command with parameters for the zone extension.
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
	public class ExtensionRequest : BaseRequest
	{
		private readonly string extCmd;
		private readonly ISFSObject parameters;

		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			this.extCmd = extCmd;
			this.parameters = parameters;
		}

		internal override string ToMessage()
		{
			return WireCodec.Extension(extCmd, parameters);
		}
	}
}
