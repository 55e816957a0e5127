// Replacement of the SmartFox client API (Sfs2X) as the project calls it: what SmartFox.Send takes.
namespace Sfs2X.Requests
{
	public abstract class BaseRequest
	{
		// The line sent to the server, as Sfs2X.Util.WireCodec writes it.
		internal abstract string ToMessage();
	}
}
