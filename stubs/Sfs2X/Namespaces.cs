// Replacement of the SmartFox client API (Sfs2X) as the project calls it: namespaces the project imports but takes no name from.
namespace Sfs2X.Entities.Variables
{
	internal static class NamespaceMarker
	{
	}
}

namespace Sfs2X.Entities.Invitation
{
	internal static class NamespaceMarker
	{
	}
}

namespace Sfs2X.Requests.Game
{
	internal static class NamespaceMarker
	{
	}
}
