// Replacement of the SmartFox client API (Sfs2X) as the project calls it: the names of the events a SmartFox raises.
namespace Sfs2X.Core
{
	public static class SFSEvent
	{
		// Params: success (bool).
		public const string CONNECTION = "connection";
		// Params: reason (string): "manual" after Disconnect(), "lost" when the socket closed or
		// failed, "bad message: ..." when the server sent a line this library cannot read.
		public const string CONNECTION_LOST = "connectionLost";
		// Listened for by the project, never raised here: this library does not reconnect.
		public const string CONNECTION_RETRY = "connectionRetry";
		public const string CONNECTION_RESUME = "connectionResume";
		// Params: lagValue (int, milliseconds).
		public const string PING_PONG = "pingPong";
		// Params: user (Sfs2X.Entities.User).
		public const string LOGIN = "login";
		// Params: errorMessage (string), errorCode (int).
		public const string LOGIN_ERROR = "loginError";
		// Params: user (the Sfs2X.Entities.User that was logged in, or null).
		public const string LOGOUT = "logout";
		// Listened for by the project, never raised here: the protocol has no rooms.
		public const string ROOM_JOIN = "roomJoin";
		// Params: cmd (string), params (SFSObject).
		public const string EXTENSION_RESPONSE = "extensionResponse";
	}
}
