// Replacement of the SmartFox client API (Sfs2X) as the project calls it: the level a log listener is registered for.
namespace Sfs2X.Logging
{
	public enum LogLevel
	{
		ERROR
	}
}
