// Replacement of the SmartFox client API (Sfs2X) as the project calls it: a login to a zone.
using Sfs2X.Util;

namespace Sfs2X.Requests
{
	public class LoginRequest : BaseRequest
	{
		private readonly string userName;
		private readonly string password;
		private readonly string zoneName;

		public LoginRequest(string userName, string password, string zoneName)
		{
			this.userName = userName;
			this.password = password;
			this.zoneName = zoneName;
		}

		internal override string ToMessage()
		{
			return WireCodec.Login(userName, password, zoneName);
		}
	}
}
