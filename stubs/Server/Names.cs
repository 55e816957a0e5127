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
		public const string GET_PLAY_FOR_CASH_LIST = "GET_PLAY_FOR_CASH_LIST";
		public const string GET_PLAY_FOR_FUN_LIST = "GET_PLAY_FOR_FUN_LIST";
		public const string GET_TOURNAMENT_LIST = "GET_TOURNAMENT_LIST";
		public const string GET_GROUP_AND_AVAILABLE_ROOM_INFO = "GET_GROUP_AND_AVAILABLE_ROOM_INFO";
		public const string JOIN_ROOM = "JOIN_ROOM";
		public const string SPECTATOR_JOIN_ROOM = "SPECTATOR_JOIN_ROOM";
		public const string LEAVE_ROOM = "LEAVE_ROOM";
		public const string CREATE_PRIVATE_TABLE = "CREATE_PRIVATE_TABLE";
		public const string GET_PRIVATE_TABLE_LIST = "GET_PRIVATE_TABLE_LIST";
		public const string FIND_PRIVATE_TABLE_LIST = "FIND_PRIVATE_TABLE_LIST";
		public const string INVITE_USERS_IN_PRIVATE_TABLE = "INVITE_USERS_IN_PRIVATE_TABLE";
		public const string JOIN_PRIVATE_TABLE = "JOIN_PRIVATE_TABLE";
		public const string TOURNAMENT_MODEL_DATA = "TOURNAMENT_MODEL_DATA";
		public const string TOURNAMENT_LEADER_BOARD = "TOURNAMENT_LEADER_BOARD";
		public const string TOURNAMENT_TABLES_INFO = "TOURNAMENT_TABLES_INFO";
		public const string REGISTER_PLAYER_IN_TOURNAMENT = "REGISTER_PLAYER_IN_TOURNAMENT";
		public const string UN_REGISTER_PLAYER_IN_TOURNAMENT = "UN_REGISTER_PLAYER_IN_TOURNAMENT";
		public const string CANCEL_TOURNAMENT_REGISTRATION = "CANCEL_TOURNAMENT_REGISTRATION";
		public const string JOIN_TOURNAMENT = "JOIN_TOURNAMENT";
	}

	// Events the server sends without being asked.
	public static class Events
	{
		public const string BANNER_EVENT = "BANNER_EVENT";
		public const string TOTAL_USER_AND_TABLE_COUNT = "TOTAL_USER_AND_TABLE_COUNT";
		public const string RECONNECT_USER_GAME_LIST = "RECONNECT_USER_GAME_LIST";
		public const string USER_JOIN_ROOM = "USER_JOIN_ROOM";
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
		public const string BANNER_IMAGE = "BANNER_IMAGE";
		public const string BANNER_LINK = "BANNER_LINK";
		public const string TOTAL_PLAYER_COUNT = "TOTAL_PLAYER_COUNT";
		public const string TOTAL_TABLE_COUNT = "TOTAL_TABLE_COUNT";
		public const string GAME_LIST_PRJ = "GAME_LIST_PRJ";
		public const string GAME_LIST_201 = "GAME_LIST_201";
		public const string GAME_LIST_101 = "GAME_LIST_101";
		public const string GAME_LIST_BEST_OF_X = "GAME_LIST_BEST_OF_X";
		public const string GAME_LIST_GUN_SHOT = "GAME_LIST_GUN_SHOT";
		public const string GAME_ID = "GAME_ID";
		public const string GROUP_ID = "GROUP_ID";
		public const string GAME_TYPE = "GAME_TYPE";
		public const string GAME_SUB_TYPE = "GAME_SUB_TYPE";
		public const string GAME_CATEGORY_TYPE = "GAME_CATEGORY_TYPE";
		public const string BET = "BET";
		public const string MIN_PLAYERS = "MIN_PLAYERS";
		public const string MAX_PLAYERS = "MAX_PLAYERS";
		public const string MIN_BUY_IN = "MIN_BUY_IN";
		public const string MAX_BUY_IN = "MAX_BUY_IN";
		public const string WIN_PRIZE = "WIN_PRIZE";
		public const string CASH_PRIZE = "CASH_PRIZE";
		public const string TABLE_STATUS = "TABLE_STATUS";
		public const string TABLE_CHIPS = "TABLE_CHIPS";
		public const string GROUP_PLAYER_COUNT = "GROUP_PLAYER_COUNT";
		public const string GROUP_PLAYER_LIST = "GROUP_PLAYER_LIST";
		public const string ROOM_NAME = "ROOM_NAME";
		public const string RESULT = "RESULT";
		public const string CURRENT_GAME_STATE = "CURRENT_GAME_STATE";
		public const string DISCONNECTED_ROOM_LIST = "DISCONNECTED_ROOM_LIST";
		public const string PRIVATE_TABLE_ID = "PRIVATE_TABLE_ID";
		public const string PRIVATE_TABLE_LIST = "PRIVATE_TABLE_LIST";
		public const string PASSCODE = "PASSCODE";
		public const string CREATED_TIME = "CREATED_TIME";
		public const string GAME_START_DELAY_TIME = "GAME_START_DELAY_TIME";
		public const string REG_TABLE = "REG_TABLE";
		public const string GAME_STATUS = "GAME_STATUS";
		public const string INVITED_USERS_IN_PRIVATE_TABLE = "INVITED_USERS_IN_PRIVATE_TABLE";
		public const string TOURNAMENT_LIST = "TOURNAMENT_LIST";
		public const string TOURNAMENT_ID = "TOURNAMENT_ID";
		public const string TOURNAMENT_TYPE = "TOURNAMENT_TYPE";
		public const string TOURNAMENT_ENTRY = "TOURNAMENT_ENTRY";
		public const string TOURNAMENT_MAX_PLAYERS = "TOURNAMENT_MAX_PLAYERS";
		public const string TOURNAMENT_REGISTERED_PLAYER_COUNT = "TOURNAMENT_REGISTERED_PLAYER_COUNT";
		public const string TOURNAMENT_CASH_PRIZE = "TOURNAMENT_CASH_PRIZE";
		public const string TOURNAMENT_DATE_TIME = "TOURNAMENT_DATE_TIME";
		public const string TOURNAMENT_REG_START_DATE = "TOURNAMENT_REG_START_DATE";
		public const string TOURNAMENT_DESCRIPTION = "TOURNAMENT_DESCRIPTION";
		public const string TOURNAMENT_STATUS = "TOURNAMENT_STATUS";
		public const string TOURNAMENT_LEVEL_INFO = "TOURNAMENT_LEVEL_INFO";
		public const string TOURNAMENT_LEVEL_TITLE = "TOURNAMENT_LEVEL_TITLE";
		public const string TOURNAMENT_LEVEL_START_TIME = "TOURNAMENT_LEVEL_START_TIME";
		public const string TOURNAMENT_LEVEL_DURATION = "TOURNAMENT_LEVEL_DURATION";
		public const string TOURNAMENT_LEVEL_BET = "TOURNAMENT_LEVEL_BET";
		public const string TOURNAMENT_LEVEL_QUALIFY = "TOURNAMENT_LEVEL_QUALIFY";
		public const string TOURNAMENT_LEVEL_REBUY = "TOURNAMENT_LEVEL_REBUY";
		public const string TOURNAMENT_LEVEL_RELOAD = "TOURNAMENT_LEVEL_RELOAD";
		public const string TOURNAMENT_PRIZE_INFO = "TOURNAMENT_PRIZE_INFO";
		public const string TOURNAMENT_STARTING_STACK = "TOURNAMENT_STARTING_STACK";
		public const string IS_REGISTERED_IN_TOURNAMENT = "IS_REGISTERED_IN_TOURNAMENT";
		public const string TOURNAMENT_LEADER_BOARD_PLAYER_LIST = "TOURNAMENT_LEADER_BOARD_PLAYER_LIST";
		public const string TOURNAMENT_PLAYER_RANK = "TOURNAMENT_PLAYER_RANK";
		public const string TOURNAMENT_PLAYER_CHIPS = "TOURNAMENT_PLAYER_CHIPS";
		public const string TOURNAMENT_TABLE_GAME_DETAIL_LIST = "TOURNAMENT_TABLE_GAME_DETAIL_LIST";
		public const string TOURNAMENT_GAME_HIGH_CHIPS = "TOURNAMENT_GAME_HIGH_CHIPS";
		public const string TOURNAMENT_GAME_LOW_CHIPS = "TOURNAMENT_GAME_LOW_CHIPS";
	}

	// OPCODE values: the client treats "200" as success and anything else as failure.
	public static class Opcodes
	{
		public const string OK = "200";
		public const string BAD_REQUEST = "400";
		public const string NOT_LOGGED_IN = "401";
		public const string NOT_FOUND = "404";
		public const string CONFLICT = "409";
	}
}
