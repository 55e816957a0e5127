// Constants: server command names, parameter keys, settings and site addresses used by the client.
using System;
using System.Collections.Generic;

namespace Constants
{
	// Extension commands the client sends; each value is its own name, as the server echoes it back.
	public static class ClientRequestType
	{
		/// <summary>
		/// Renaming a constant changes nothing the server sees. Changing its value changes the
		/// command sent, so each value must keep the server's spelling letter for letter.
		/// </summary>
		public const string CANCEL_TOURNAMENT_REGISTRATION = "CANCEL_TOURNAMENT_REGISTRATION";
		public const string CARD_PICKED_BY_USER = "CARD_PICKED_BY_USER";
		public const string CHANGE_PASSWORD = "CHANGE_PASSWORD";
		public const string CHAT_MESSAGE = "CHAT_MESSAGE";
		public const string CREATE_PRIVATE_TABLE = "CREATE_PRIVATE_TABLE";
		public const string DISCARDED_CARDS = "DISCARDED_CARDS";
		public const string FINISH_PLAYER_TURN = "FINISH_PLAYER_TURN";
		public const string GET_GAME_SETTINGS = "GET_GAME_SETTINGS";
		public const string GET_HISTORY = "GET_HISTORY";
		public const string GET_IN_PLAY_CHIPS = "GET_IN_PLAY_CHIPS";
		public const string GET_LAST_HAND = "GET_LAST_HAND";
		public const string GET_PLAY_FOR_CASH_LIST = "GET_PLAY_FOR_CASH_LIST";
		public const string GET_PLAY_FOR_FUN_LIST = "GET_PLAY_FOR_FUN_LIST";
		public const string GET_PRIVATE_TABLE_LIST = "GET_PRIVATE_TABLE_LIST";
		public const string GET_TOURNAMENT_LIST = "GET_TOURNAMENT_LIST";
		public const string GET_USER_INFO = "GET_USER_INFO";
		public const string INVITE_USERS_IN_PRIVATE_TABLE = "INVITE_USERS_IN_PRIVATE_TABLE";
		public const string JOIN_BACK = "JOIN_BACK";
		public const string JOIN_PRIVATE_TABLE = "JOIN_PRIVATE_TABLE";
		public const string JOIN_ROOM = "JOIN_ROOM";
		public const string JOIN_TOURNAMENT = "JOIN_TOURNAMENT";
		public const string LEAVE_ROOM = "LEAVE_ROOM";
		public const string LOGIN = "LOGIN";
		public const string LOGOUT = "LOGOUT";
		public const string LOG_OUT_USER = "LOG_OUT_USER";
		public const string PING_PONG = "PING_PONG";
		public const string RECONNECT_IN_GAME = "RECONNECT_IN_GAME";
		public const string RECONNECT_USER_GAME_LIST = "RECONNECT_USER_GAME_LIST";
		public const string REFRESH_PLAY_CHIPS = "REFRESH_PLAY_CHIPS";
		public const string REGISTER_PLAYER_IN_TOURNAMENT = "REGISTER_PLAYER_IN_TOURNAMENT";
		public const string REGISTRATION = "REGISTRATION";
		public const string REPORT_A_PROBLEM = "REPORT_A_PROBLEM";
		public const string RESULT_CARD = "RESULT_CARD";
		public const string RE_BUY_CHIPS = "RE_BUY_CHIPS";
		public const string SAVE_BET_AND_SPLIT_USER_CHOICE = "SAVE_BET_AND_SPLIT_USER_CHOICE";
		public const string TOURNAMEMT_LEVEL_DATA_EVENT = "TOURNAMEMT_LEVEL_DATA_EVENT";
		public const string TOURNAMENT_LEADER_BOARD = "TOURNAMENT_LEADER_BOARD";
		public const string TOURNAMENT_TABLES_INFO = "TOURNAMENT_TABLES_INFO";
		public const string UN_REGISTER_PLAYER_IN_TOURNAMENT = "UN_REGISTER_PLAYER_IN_TOURNAMENT";
		public const string UPDATE_GAME_SETTINGS = "UPDATE_GAME_SETTINGS";
	}

	// Extension events the server pushes to the client; each value is its own name.
	public static class EventType
	{
		public const string BANK_TIMER = "BANK_TIMER";
		public const string BANNER_EVENT = "BANNER_EVENT";
		public const string CHIPS_NEEDED = "CHIPS_NEEDED";
		public const string CUT_FOR_SEAT = "CUT_FOR_SEAT";
		public const string DECK_SHUFFLED = "DECK_SHUFFLED";
		public const string DISTRIBUTE_CARD = "DISTRIBUTE_CARD";
		public const string GAME_PLAYER_LIST_UPDATED = "GAME_PLAYER_LIST_UPDATED";
		public const string GAME_PLAYER_LIST_UPDATED_DATA = "GAME_PLAYER_LIST_UPDATED_DATA";
		public const string GAME_RESULT = "GAME_RESULT";
		public const string GAME_VALUES = "GAME_VALUES";
		public const string INFO_MSG = "INFO_MSG";
		public const string PLAYER_DISCONNECTED = "PLAYER_DISCONNECTED";
		public const string PLAYER_DROP = "PLAYER_DROP";
		public const string PLAYER_ELIMINATED_FROM_GAME = "PLAYER_ELIMINATED_FROM_GAME";
		public const string PLAYER_LEAVED = "PLAYER_LEAVED";
		public const string PLAYER_PACKED = "PLAYER_PACKED";
		public const string PLAYER_TURN = "PLAYER_TURN";
		public const string PLAYER_WIN_GAME_EVENT = "PLAYER_WIN_GAME_EVENT";
		public const string QUIT_FROM_GAME = "QUIT_FROM_GAME";
		public const string REJOIN_GAME_EVENT = "REJOIN_GAME_EVENT";
		public const string REMATCH_REQUEST = "REMATCH_REQUEST";
		public const string REMATCH_REQUEST_ACCEPTED = "REMATCH_REQUEST_ACCEPTED";
		/// <summary>
		/// This has the same value as ClientRequestType.RESULT_CARD. RE_BUY_CHIPS and
		/// SAVE_BET_AND_SPLIT_USER_CHOICE below likewise share their value with a request, so
		/// changing one of a pair without the other makes them differ.
		/// </summary>
		public const string RESULT_CARD = "RESULT_CARD";
		public const string RE_BUY_CHIPS = "RE_BUY_CHIPS";
		public const string SAVE_BET_AND_SPLIT = "SAVE_BET_AND_SPLIT";
		public const string SAVE_BET_AND_SPLIT_USER_CHOICE = "SAVE_BET_AND_SPLIT_USER_CHOICE";
		public const string TABLE_MESSAGE = "TABLE_MESSAGE";
		public const string TOTAL_USER_AND_TABLE_COUNT = "TOTAL_USER_AND_TABLE_COUNT";
		public const string UPDATED_USER_CHIPS_EVENT = "UPDATED_USER_CHIPS_EVENT";
		public const string USER_JOIN_ROOM = "USER_JOIN_ROOM";
		public const string USER_LEAVE_ROOM = "USER_LEAVE_ROOM";
		public const string USER_SEATED_OUT = "USER_SEATED_OUT";
		public const string VALIDATING_CARDS = "VALIDATING_CARDS";
		public const string WAITING_FOR_GAME_TO_START = "WAITING_FOR_GAME_TO_START";
		public const string WAITING_FOR_PLAYER = "WAITING_FOR_PLAYER";
		public const string WAITING_GAME_RESULT = "WAITING_GAME_RESULT";
		public const string WAITING_NEXT_GAME = "WAITING_NEXT_GAME";
	}

	// Keys of the request and response parameters; each value is its own name.
	public static class ConstantsParam
	{
		public const string BET = "BET";
		public const string BONUS_CHIPS = "BONUS_CHIPS";
		public const string EMAIL = "EMAIL";
		public const string GAME_CATEGORY_TYPE = "GAME_CATEGORY_TYPE";
		public const string GAME_ID = "GAME_ID";
		public const string GAME_LIST_101 = "GAME_LIST_101";
		public const string GAME_LIST_201 = "GAME_LIST_201";
		public const string GAME_LIST_BEST_OF_X = "GAME_LIST_BEST_OF_X";
		public const string GAME_LIST_GUN_SHOT = "GAME_LIST_GUN_SHOT";
		public const string GAME_LIST_PRJ = "GAME_LIST_PRJ";
		public const string GAME_START_DELAY_TIME = "GAME_START_DELAY_TIME";
		public const string GAME_SUB_TYPE = "GAME_SUB_TYPE";
		public const string GAME_TYPE = "GAME_TYPE";
		public const string GROUP_ID = "GROUP_ID";
		public const string GROUP_PLAYER_COUNT = "GROUP_PLAYER_COUNT";
		public const string GROUP_PLAYER_LIST = "GROUP_PLAYER_LIST";
		public const string IS_JOIN_BACK = "IS_JOIN_BACK";
		public const string MAX_BUY_IN = "MAX_BUY_IN";
		public const string MAX_PLAYERS = "MAX_PLAYERS";
		public const string MIN_BUY_IN = "MIN_BUY_IN";
		public const string MIN_PLAYERS = "MIN_PLAYERS";
		public const string OPCODE = "OPCODE";
		public const string PASSCODE = "PASSCODE";
		public const string PASSWORD = "PASSWORD";
		public const string PLAY_CHIPS = "PLAY_CHIPS";
		public const string POINT_CHIPS = "POINT_CHIPS";
		public const string PRIVATE_TABLE_ID = "PRIVATE_TABLE_ID";
		public const string REALS_CHIPS = "REALS_CHIPS";
		public const string ROOM_NAME = "ROOM_NAME";
		public const string SESSION_ID_PHP = "SESSION_ID_PHP";
		public const string TABLE_CHIPS = "TABLE_CHIPS";
		public const string TABLE_STATUS = "TABLE_STATUS";
		public const string TOTAL_PLAYER_COUNT = "TOTAL_PLAYER_COUNT";
		public const string TOTAL_TABLE_COUNT = "TOTAL_TABLE_COUNT";
		public const string TOURNAMENT_CASH_PRIZE = "TOURNAMENT_CASH_PRIZE";
		public const string TOURNAMENT_DATE_TIME = "TOURNAMENT_DATE_TIME";
		public const string TOURNAMENT_DESCRIPTION = "TOURNAMENT_DESCRIPTION";
		public const string TOURNAMENT_ENTRY = "TOURNAMENT_ENTRY";
		public const string TOURNAMENT_ID = "TOURNAMENT_ID";
		public const string TOURNAMENT_MAX_PLAYERS = "TOURNAMENT_MAX_PLAYERS";
		public const string TOURNAMENT_REG_START_DATE = "TOURNAMENT_REG_START_DATE";
		public const string TOURNAMENT_STATUS = "TOURNAMENT_STATUS";
		public const string TOURNAMENT_TYPE = "TOURNAMENT_TYPE";
		public const string USER_ID = "USER_ID";
		public const string USER_LEVEL = "USER_LEVEL";
		public const string USER_NAME = "USER_NAME";
		public const string WIN_PRIZE = "WIN_PRIZE";
	}

	// Keys every server response carries; each value is its own name.
	public static class ServerResponceParams
	{
		/// <summary>
		/// This has the same value as ConstantsParam.OPCODE, so either constant reads the same key.
		/// </summary>
		public const string OPCODE = "OPCODE";
		public const string RESULT_MESSAGE = "RESULT_MESSAGE";
	}

	// Settings for logging in to the game server's zones.
	public static class ServerConfig
	{
		public const string LOGIN_ZONE = "LOGIN_ZONE";
		public const string LOBBY_ZONE = "LOBBY_ZONE";
		public const string GUEST_TEMP_PASSWORD = "GUEST_TEMP_PASSWORD";
	}

	// Keys the client keeps in PlayerPrefs.
	public static class PrefsKey
	{
		public const string USER_ID = "USER_ID";
	}

	// Values of the game category, as the server sends them.
	public static class ApplicationConstant
	{
		public const string TOURNAMENT = "TOURNAMENT";
	}

	// Client settings.
	public static class Application
	{
		// Lag in milliseconds above which the client goes into automatic (away) mode.
		public const int MAX_LAG_VALUE = 300;
	}

	// The player's answer to a save-bet or split offer, sent as PLAYER_CHOICE.
	public static class PlayerChoice
	{
		public const string OK = "OK";
		public const string CANCEL = "CANCEL";
	}

	// Values of SAVE_SPLIT_FLAG, as the server sends them and the client sends them back.
	public static class SaveSplitFlag
	{
		public const string SAVE_BET = "SAVE_BET";
		public const string MANUAL_SPLIT = "MANUAL_SPLIT";
		public const string SAVE_SPLIT = "SAVE_SPLIT";
		public const string OK_FOR_ANY_THING = "OK_FOR_ANY_THING";
	}

	// Display names of the codes the server sends, e.g. the game sub type "PRJ" is "Points Rummy".
	public static class KeyValue
	{
		/// <summary>
		/// The initializer calls Add, so a repeated code makes it throw while the class
		/// initializes, and every later use of KeyValue then throws TypeInitializationException.
		/// Lookups are case-sensitive, so "prj" has no name.
		/// </summary>
		static Dictionary<string, string> values = new Dictionary<string, string>
		{
			{ "PRJ", "Points Rummy" },
			{ "201", "Pool 201" },
			{ "101", "Pool 101" },
			{ "GUN", "Gun Shot" },
			{ "BT", "Best of X" },
			{ "BT2", "Best of 2" },
			{ "BT3", "Best of 3" }
		};

		// The display name of a code, or null when the code has none.
		public static string value(this string key)
		{
			string name;
			// TryGetValue throws on a null key, so null is checked first and gives null, like an
			// unknown code. For example, "BT2".value() is "Best of 2" and "BT4".value() is null.
			if (key != null && values.TryGetValue(key, out name))
			{
				return name;
			}
			return null;
		}
	}

	// Addresses on the game's web site. The base comes from the SITE_URL environment variable.
	public static class SiteUrl
	{
		/// <summary>
		/// Static fields are set in the order written, so BASE_URL must stay above the addresses
		/// built from it. Placed below them, it would still be null there, and BUY_CHIP_URL would
		/// be just "/buy-chips". The variable is read once, when SiteUrl is first used, so a later
		/// change never reaches these addresses. When it is unset or empty, the fixed address is
		/// used. A value of only spaces is not empty and is used as it is. TrimEnd drops every
		/// trailing "/", so a base ending in "//" still joins with the paths using a single slash.
		/// </summary>
		static readonly string BASE_URL = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SITE_URL")) ? "http://203.0.113.6" : Environment.GetEnvironmentVariable("SITE_URL").TrimEnd('/');

		// Pages opened in the browser; most get "/" and the user's token appended.
		public static readonly string BUY_CHIP_URL = BASE_URL + "/buy-chips";
		public static readonly string MY_ACCOUNT_URL = BASE_URL + "/my-account";
		public static readonly string MESSAGE_URL = BASE_URL + "/messages";
		public static readonly string REFER_AND_EARN_URL = BASE_URL + "/refer-and-earn";
		public static readonly string PROMOTION_URL = BASE_URL + "/promotions";
		public static readonly string BONUS_DETAIL_URL = BASE_URL + "/bonus-details";
		public static readonly string ACE_POINT_URL = BASE_URL + "/ace-points";
		public static readonly string GAME_TOURNA_INFO_URL = BASE_URL + "/tournament-info";
		public static readonly string HOW_TO_DISCARD_URL = BASE_URL + "/how-to-play/discard";
		public static readonly string HOW_TO_SHOW_URL = BASE_URL + "/how-to-play/show";
		public static readonly string HOW_TO_DRAW_URL = BASE_URL + "/how-to-play/draw";
		public static readonly string HOW_TO_GROUP_URL = BASE_URL + "/how-to-play/group";
		public static readonly string TERMS_CONDITION = BASE_URL + "/terms-and-conditions";
		public static readonly string WATCH_DEMO_URL = BASE_URL + "/watch-demo";
		public static readonly string GAME_RULE_URL = BASE_URL + "/game-rules";

		// Form posted with the player's email; the reply is JSON with "error" and "message".
		public static readonly string FORGOT_PASSWORD = BASE_URL + "/forgot-password";
	}
}
