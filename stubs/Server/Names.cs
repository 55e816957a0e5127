// Stand-in of the game server: the zone names, extension command names and parameter keys it shares with the client (values as in the client's Constants).
namespace Server
{
	// The zones the client logs in to, and the password its zone logins always carry.
	public static class Zones
	{
		public const string LOGIN_ZONE = "LOGIN_ZONE";
		public const string LOBBY_ZONE = "LOBBY_ZONE";
		public const string GUEST_TEMP_PASSWORD = "GUEST_TEMP_PASSWORD";
	}

	// Extension commands; an answer goes back under the command it answers.
	public static class Commands
	{
		public const string REGISTRATION = "REGISTRATION";
		public const string LOGIN = "LOGIN";
		public const string LOGOUT = "LOGOUT";
		public const string LOG_OUT_USER = "LOG_OUT_USER";
		public const string CHANGE_PASSWORD = "CHANGE_PASSWORD";
		public const string GET_USER_INFO = "GET_USER_INFO";
		public const string REFRESH_PLAY_CHIPS = "REFRESH_PLAY_CHIPS";
		public const string GET_IN_PLAY_CHIPS = "GET_IN_PLAY_CHIPS";
		public const string PING_PONG = "PING_PONG";
		public const string JOIN_BACK = "JOIN_BACK";
	}

	// Parameter keys of requests and answers.
	public static class Keys
	{
		public const string OPCODE = "OPCODE";
		public const string RESULT_MESSAGE = "RESULT_MESSAGE";
		public const string USER_ID = "USER_ID";
		public const string USER_NAME = "USER_NAME";
		public const string USER_LEVEL = "USER_LEVEL";
		public const string USER_INFO = "USER_INFO";
		public const string TOKEN = "TOKEN";
		public const string EMAIL = "EMAIL";
		public const string PASSWORD = "PASSWORD";
		public const string OLD_PASSWORD = "OLD_PASSWORD";
		public const string NEW_PASSWORD = "NEW_PASSWORD";
		public const string SESSION_ID_PHP = "SESSION_ID_PHP";
		public const string PLAY_CHIPS = "PLAY_CHIPS";
		public const string REALS_CHIPS = "REALS_CHIPS";
		public const string BONUS_CHIPS = "BONUS_CHIPS";
		public const string POINT_CHIPS = "POINT_CHIPS";
		public const string IN_PLAY_PLAY_CHIPS = "IN_PLAY_PLAY_CHIPS";
		public const string IN_PLAY_REAL_CHIPS = "IN_PLAY_REAL_CHIPS";
		public const string IS_JOIN_BACK = "IS_JOIN_BACK";
	}

	// OPCODE values: the client treats "200" as success and anything else as failure.
	public static class Opcodes
	{
		public const string OK = "200";
		public const string BAD_REQUEST = "400";
		public const string NOT_LOGGED_IN = "401";
		public const string CONFLICT = "409";
	}
}
