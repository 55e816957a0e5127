// Replacement of the SmartFox client API (Sfs2X) as the project calls it: a logout from the current zone.
using Sfs2X.Util;

namespace Sfs2X.Requests
{
	public class LogoutRequest : BaseRequest
	{
		internal override string ToMessage()
		{
			return WireCodec.Logout();
		}
	}
}
