// Stand-in of the game server: the names the dealer shares with the client at a table (commands, events and keys; values as in the client's Constants and GameBoardController).
namespace Server
{
	// Commands the client sends at a table.
	public static class TableCommands
	{
		public const string CARD_PICKED_BY_USER = "CARD_PICKED_BY_USER";
		public const string FINISH_PLAYER_TURN = "FINISH_PLAYER_TURN";
		public const string DROP_GAME = "DROP_GAME";
		public const string RESULT_CARD = "RESULT_CARD";
		public const string GET_GAME_SETTINGS = "GET_GAME_SETTINGS";
		public const string DISCARDED_CARDS = "DISCARDED_CARDS";
		public const string UPDATE_GAME_SETTINGS = "UPDATE_GAME_SETTINGS";
		public const string UPDATE_USER_TABLE_SETTINGS = "UPDATE_USER_TABLE_SETTINGS";
		public const string CHAT_MESSAGE = "CHAT_MESSAGE";
		public const string GET_LAST_HAND = "GET_LAST_HAND";
		public const string GET_HISTORY = "GET_HISTORY";
		public const string REPORT_A_PROBLEM = "REPORT_A_PROBLEM";
		public const string RE_BUY_CHIPS = "RE_BUY_CHIPS";
		public const string SAVE_BET_AND_SPLIT_USER_CHOICE = "SAVE_BET_AND_SPLIT_USER_CHOICE";
		public const string RE_MATCH = "RE_MATCH";
		public const string ACCEPT_REMATCH = "ACCEPT_REMATCH";
		public const string REJOIN_POOL_GAME = "REJOIN_POOL_GAME";
		public const string RECONNECT_IN_GAME = "RECONNECT_IN_GAME";
		// Spelled as the client spells it.
		public const string TOURNAMEMT_LEVEL_DATA_EVENT = "TOURNAMEMT_LEVEL_DATA_EVENT";
	}

	// Events the dealer sends (the client switches on these names).
	public static class TableEvents
	{
		public const string WAITING_FOR_PLAYER = "WAITING_FOR_PLAYER";
		public const string WAITING_FOR_GAME_TO_START = "WAITING_FOR_GAME_TO_START";
		public const string GAME_PLAYER_LIST_UPDATED = "GAME_PLAYER_LIST_UPDATED";
		public const string CUT_FOR_SEAT = "CUT_FOR_SEAT";
		public const string DISTRIBUTE_CARD = "DISTRIBUTE_CARD";
		public const string PLAYER_TURN = "PLAYER_TURN";
		public const string CARD_PICKED_BY_USER = "CARD_PICKED_BY_USER";
		public const string PLAYER_DROP = "PLAYER_DROP";
		public const string PLAYER_LEAVED = "PLAYER_LEAVED";
		// Spelled as the client spells it.
		public const string REQUSET_SHOW_CARD = "REQUSET_SHOW_CARD";
		public const string VALIDATING_CARDS = "VALIDATING_CARDS";
		public const string GAME_RESULT = "GAME_RESULT";
		public const string WAITING_NEXT_GAME = "WAITING_NEXT_GAME";
		public const string UPDATED_USER_CHIPS_EVENT = "UPDATED_USER_CHIPS_EVENT";
		public const string REMATCH_REQUEST_ACCEPTED = "REMATCH_REQUEST_ACCEPTED";
		public const string INFO_MSG = "INFO_MSG";
	}

	// Keys at a table.
	public static class TableKeys
	{
		public const string ROOM_NAME = "ROOM_NAME";
		public const string GAME_CATEGORY_TYPE = "GAME_CATEGORY_TYPE";
		public const string TOURNAMENT_ID = "TOURNAMENT_ID";
		public const string GAME_UNIQUE_ID = "GAME_UNIQUE_ID";
		public const string RESULT_MESSAGE = "RESULT_MESSAGE";
		public const string USER_NAME = "USER_NAME";
		public const string USER_ID = "USER_ID";
		public const string USER_STATUS = "USER_STATUS";
		public const string USER_LEVEL = "USER_LEVEL";
		public const string USER_PROFILE_PIC_URL = "USER_PROFILE_PIC_URL";
		public const string TABLE_CHIPS = "TABLE_CHIPS";
		public const string IS_DEALER = "IS_DEALER";
		public const string GAME_USER_LIST = "GAME_USER_LIST";
		public const string STATE_TIMER = "STATE_TIMER";
		public const string TOTAL_GAME_TIMER = "TOTAL_GAME_TIMER";
		public const string USER_CURRENT_GAME_COUNTER = "USER_CURRENT_GAME_COUNTER";
		public const string DISCONNECTED_USER_CARD_GROUPS = "DISCONNECTED_USER_CARD_GROUPS";
		public const string STATE_MODE = "STATE_MODE";
		public const string STATE_MODE_MAX_TIME = "STATE_MODE_MAX_TIME";
		public const string CURRENT_STATE_MODE_TIME = "CURRENT_STATE_MODE_TIME";
		public const string CARD_LIST_CUT_FOR_SEAT = "CARD_LIST_CUT_FOR_SEAT";
		public const string SELECTED_CARD_CUT_FOR_SEAT = "SELECTED_CARD_CUT_FOR_SEAT";
		public const string CARD_LIST_FOR_PLAY = "CARD_LIST_FOR_PLAY";
		public const string DUMMY_CARD = "DUMMY_CARD";
		public const string DISCARDED_CARD = "DISCARDED_CARD";
		public const string PICKED_CARD = "PICKED_CARD";
		public const string CLOSE_DECK_CARD_SIZE = "CLOSE_DECK_CARD_SIZE";
		public const string PLAYER_TURN_TIME_OUT = "PLAYER_TURN_TIME_OUT";
		public const string PLAYER_REMAINING_LIFE_COUNT = "PLAYER_REMAINING_LIFE_COUNT";
		public const string IS_CARD_PICKED = "IS_CARD_PICKED";
		public const string CARD_LOCATION = "CARD_LOCATION";
		public const string IS_SHOW = "IS_SHOW";
		public const string GAME_RESULT_USER_LIST = "GAME_RESULT_USER_LIST";
		public const string RESULT_TEXT = "RESULT_TEXT";
		public const string GAME_COUNT = "GAME_COUNT";
		public const string GAME_TOTAL_CHIPS = "GAME_TOTAL_CHIPS";
		public const string GAME_WINNER = "GAME_WINNER";
		public const string CARDS_FOR_RESULT = "CARDS_FOR_RESULT";
		public const string WAITING_NEXT_GAME_TIME_OUT = "WAITING_NEXT_GAME_TIME_OUT";
		public const string DISCARDED_CARD_USER_NAME = "DISCARDED_CARD_USER_NAME";
		public const string DISCARDED_CARD_LIST = "DISCARDED_CARD_LIST";
		public const string GAME_SOUND = "GAME_SOUND";
		public const string AUTO_REBUY = "AUTO_REBUY";
		public const string SHOW_DISCARDS_ON_PROFILE = "SHOW_DISCARDS_ON_PROFILE";
		public const string DROP_AND_GO = "DROP_AND_GO";
		public const string DO_NOT_DEAL_NEXT_GAME = "DO_NOT_DEAL_NEXT_GAME";
		public const string IS_AUTO_DROP = "IS_AUTO_DROP";
		public const string CHAT_MESSAGE = "CHAT_MESSAGE";
		public const string GAME_HISTORY_LIST = "GAME_HISTORY_LIST";
		public const string GAME_NET_CHIPS = "GAME_NET_CHIPS";
		public const string REPORT_ISSUE = "REPORT_ISSUE";
		public const string REPORT_MESSAGE = "REPORT_MESSAGE";
		public const string CHIPS_NEEDED = "CHIPS_NEEDED";
		public const string SAVE_SPLIT_FLAG = "SAVE_SPLIT_FLAG";
		public const string PLAYER_CHOICE = "PLAYER_CHOICE";
		public const string IS_REMATCH = "IS_REMATCH";
		public const string IS_REMATCH_REQUEST_ACCEPTED = "IS_REMATCH_REQUEST_ACCEPTED";
		public const string IS_REJOIN = "IS_REJOIN";
		public const string TOURNAMENT_LEVEL_CURRENT_TIME = "TOURNAMENT_LEVEL_CURRENT_TIME";
		public const string CARD_RESOURCE_VALUE = "CARD_RESOURCE_VALUE";
		public const string CARD_SUIT = "CARD_SUIT";
		public const string CARD_VALUE = "CARD_VALUE";
		public const string CARD_INDEX = "CARD_INDEX";
		public const string CARD_DRAW_TYPE = "CARD_DRAW_TYPE";
		// GROUP_1 .. GROUP_6: a hand's groups.
		public const string GROUP_ = "GROUP_";
	}

	// Values at a table.
	public static class TableValues
	{
		public const string TOURNAMENT = "TOURNAMENT";
		// The player in a game (or waiting for one); WINNER and PLAYING in a result row.
		public const string ACTIVE = "ACTIVE";
		public const string DROP = "DROP";
		public const string WINNER = "WINNER";
		public const string PLAYING = "PLAYING";
		public const string DEFAULT_USER_TURN_TIMER = "DEFAULT_USER_TURN_TIMER";
		// The pick locations, spelled as the client spells them.
		public const string DECK_LOCALION = "DECK_LOCALION";
		public const string DISCARD_LOCALION = "DISCARD_LOCALION";
		public const string DISCARDED = "DISCARDED";
		// The owner the client gives a card that belongs to no one.
		public const string NONE_USER = "NONE_USER";
		public const string TRUE = "TRUE";
		public const string FALSE = "FALSE";
	}
}
