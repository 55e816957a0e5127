// Stand-in of the game server: how long the dealers wait at each step of a game (one set per server, GameServer.DealerTimes; changes apply from the next wait on).
namespace Server
{
	public sealed class DealerTimes
	{
		// Seconds the client shows (whole seconds, sent as text).

		// The countdown of WAITING_FOR_GAME_TO_START (STATE_MODE_MAX_TIME) before the cut for seats.
		public int StartSeconds { get; set; } = 10;
		// A player's turn (PLAYER_TURN_TIME_OUT); when it runs out the dealer plays for him.
		public int TurnSeconds { get; set; } = 30;
		// How long the declarer has to meld into the hangers and send his cards after
		// REQUSET_SHOW_CARD (the client shows 45 of its own); then his declared groups count.
		public int ShowSeconds { get; set; } = 45;
		// VALIDATING_CARDS (STATE_MODE_MAX_TIME) to GAME_RESULT.
		public int ValidateSeconds { get; set; } = 5;
		// The countdown of WAITING_NEXT_GAME (WAITING_NEXT_GAME_TIME_OUT) before the next deal.
		public int NextGameSeconds { get; set; } = 10;
		// Missed turns a player has (PLAYER_REMAINING_LIFE_COUNT); the next one drops him.
		public int Lives { get; set; } = 3;

		// Pauses the client does not show (seconds, fractions allowed).

		// A player alone at a table waits this long for the robot to sit down.
		public double RobotJoinSeconds { get; set; } = 3;
		// CUT_FOR_SEAT to DISTRIBUTE_CARD (the client shows the cut cards for about 4 s).
		public double CutSeconds { get; set; } = 5;
		// DISTRIBUTE_CARD to the first PLAYER_TURN (the client's deal animation).
		public double DealSeconds { get; set; } = 5;
		// The robot thinks this long before it picks, and again before it discards.
		public double RobotSeconds { get; set; } = 1.5;
		// GAME_RESULT to WAITING_NEXT_GAME.
		public double ResultSeconds { get; set; } = 3;

		// Every wait at once, e.g. Scale(0.1) for a quick test (shown seconds stay at least 1).
		public void Scale(double factor)
		{
			StartSeconds = Shown(StartSeconds, factor);
			TurnSeconds = Shown(TurnSeconds, factor);
			ShowSeconds = Shown(ShowSeconds, factor);
			ValidateSeconds = Shown(ValidateSeconds, factor);
			NextGameSeconds = Shown(NextGameSeconds, factor);
			RobotJoinSeconds *= factor;
			CutSeconds *= factor;
			DealSeconds *= factor;
			RobotSeconds *= factor;
			ResultSeconds *= factor;
		}

		private static int Shown(int seconds, double factor)
		{
			return System.Math.Max(1, (int)System.Math.Round(seconds * factor));
		}
	}
}
