// Stand-in of the game server's zone extension: the account commands (registration, login by name or by session, logout, change password, user info, chips).
using Sfs2X.Entities.Data;

namespace Server
{
	// Every answer goes back under the command it answers, with OPCODE ("200" or a failure code)
	// and RESULT_MESSAGE, all values utf strings as the client reads them.
	internal sealed class AccountHandler
	{
		private readonly GameServer server;

		internal AccountHandler(GameServer server)
		{
			this.server = server;
			server.On(Commands.REGISTRATION, Registration);
			server.On(Commands.LOGIN, Login);
			server.On(Commands.LOGOUT, (session, p) => Logout(session, Commands.LOGOUT));
			server.On(Commands.LOG_OUT_USER, (session, p) => Logout(session, Commands.LOG_OUT_USER));
			server.On(Commands.CHANGE_PASSWORD, ChangePassword);
			server.On(Commands.GET_USER_INFO, GetUserInfo);
			server.On(Commands.REFRESH_PLAY_CHIPS, RefreshPlayChips);
			server.On(Commands.GET_IN_PLAY_CHIPS, GetInPlayChips);
		}

		// EMAIL, USER_NAME, PASSWORD, SESSION_ID_PHP -> as LOGIN.
		private void Registration(Session session, ISFSObject p)
		{
			string name = p.GetUtfString(Keys.USER_NAME);
			string email = p.GetUtfString(Keys.EMAIL);
			string password = p.GetUtfString(Keys.PASSWORD);
			string refusal = server.Accounts.CheckRegistration(name, email, password);
			if (refusal != null)
			{
				Fail(session, Commands.REGISTRATION, Opcodes.BAD_REQUEST, refusal);
				return;
			}
			Account account = server.Accounts.Register(name, email, password, out refusal);
			if (account == null)
			{
				Fail(session, Commands.REGISTRATION, Opcodes.CONFLICT, refusal);
				return;
			}
			server.Say("registered " + account.Name + " (id " + account.Id + ")");
			LoggedIn(session, Commands.REGISTRATION, account, p.GetUtfString(Keys.SESSION_ID_PHP), "Registered successfully.");
		}

		// By name: USER_NAME, PASSWORD, SESSION_ID_PHP. By session: SESSION_ID_PHP alone, which
		// must be a session that logged in (or registered) before.
		// Success: OPCODE "200", RESULT_MESSAGE, USER_ID, USER_NAME and the object USER_INFO with
		// USER_ID, USER_NAME, USER_LEVEL, TOKEN, PLAY_CHIPS, REALS_CHIPS, BONUS_CHIPS, POINT_CHIPS.
		private void Login(Session session, ISFSObject p)
		{
			string name = p.GetUtfString(Keys.USER_NAME);
			string password = p.GetUtfString(Keys.PASSWORD);
			string sessionId = p.GetUtfString(Keys.SESSION_ID_PHP);
			Account account;
			if (name == null && password == null)
			{
				account = server.Accounts.FindBySession(sessionId);
				if (account == null)
				{
					Fail(session, Commands.LOGIN, Opcodes.NOT_LOGGED_IN, "Your session has expired. Please login.");
					return;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
				{
					Fail(session, Commands.LOGIN, Opcodes.BAD_REQUEST, "Please enter your username and password.");
					return;
				}
				account = server.Accounts.FindByName(name);
				if (account == null || account.Password != password)
				{
					Fail(session, Commands.LOGIN, Opcodes.NOT_LOGGED_IN, "Invalid username or password.");
					return;
				}
			}
			LoggedIn(session, Commands.LOGIN, account, sessionId, "Login successful.");
		}

		// Ends the account's login: the connection no longer has it and the sessions that logged
		// it in no longer log in. Answer: OPCODE, RESULT_MESSAGE.
		private void Logout(Session session, string cmd)
		{
			Account account = session.Account;
			if (account == null)
			{
				Fail(session, cmd, Opcodes.NOT_LOGGED_IN, "You are not logged in.");
				return;
			}
			server.Accounts.UnbindSessions(account);
			session.Account = null;
			server.Say(account.Name + " logged out");
			Answer(session, cmd, Opcodes.OK, "Logged out successfully.");
		}

		// OLD_PASSWORD, NEW_PASSWORD -> OPCODE, RESULT_MESSAGE.
		private void ChangePassword(Session session, ISFSObject p)
		{
			Account account = session.Account;
			if (account == null)
			{
				Fail(session, Commands.CHANGE_PASSWORD, Opcodes.NOT_LOGGED_IN, "Please login to change your password.");
				return;
			}
			string oldPassword = p.GetUtfString(Keys.OLD_PASSWORD);
			string newPassword = p.GetUtfString(Keys.NEW_PASSWORD);
			if (oldPassword != account.Password)
			{
				Fail(session, Commands.CHANGE_PASSWORD, Opcodes.BAD_REQUEST, "Old password is incorrect.");
				return;
			}
			if (newPassword == null || newPassword.Length < 5 || newPassword.Length > 30)
			{
				Fail(session, Commands.CHANGE_PASSWORD, Opcodes.BAD_REQUEST, "You must be provide at least 5 to 30 characters for password.");
				return;
			}
			if (newPassword == oldPassword)
			{
				Fail(session, Commands.CHANGE_PASSWORD, Opcodes.BAD_REQUEST, "New password must differ from the old password.");
				return;
			}
			account.Password = newPassword;
			server.Say(account.Name + " changed the password");
			Answer(session, Commands.CHANGE_PASSWORD, Opcodes.OK, "Password changed successfully.");
		}

		// USER_ID (not needed: the answer is about the connection's own account) -> OPCODE,
		// RESULT_MESSAGE, USER_ID, USER_NAME, USER_LEVEL, PLAY_CHIPS, REALS_CHIPS, BONUS_CHIPS,
		// POINT_CHIPS.
		private void GetUserInfo(Session session, ISFSObject p)
		{
			Account account = session.Account;
			if (account == null)
			{
				Fail(session, Commands.GET_USER_INFO, Opcodes.NOT_LOGGED_IN, "Please login.");
				return;
			}
			ISFSObject answer = Result(Opcodes.OK, "User info.");
			PutUser(answer, account);
			session.SendExtension(Commands.GET_USER_INFO, answer);
		}

		// Tops the play chips up to the refill amount when they are below it.
		// Answer: OPCODE, RESULT_MESSAGE and the user fields of GET_USER_INFO.
		private void RefreshPlayChips(Session session, ISFSObject p)
		{
			Account account = session.Account;
			if (account == null)
			{
				Fail(session, Commands.REFRESH_PLAY_CHIPS, Opcodes.NOT_LOGGED_IN, "Please login.");
				return;
			}
			decimal refill = server.Accounts.PlayChipsRefill;
			ISFSObject answer;
			if (account.PlayChips < refill)
			{
				account.PlayChips = refill;
				server.Say(account.Name + ": play chips refilled to " + Account.Amount(refill));
				answer = Result(Opcodes.OK, "Your play chips have been refilled to " + Account.Amount(refill) + ".");
			}
			else
			{
				answer = Result(Opcodes.BAD_REQUEST, "Play chips are refilled only when they fall below " + Account.Amount(refill) + ".");
			}
			PutUser(answer, account);
			session.SendExtension(Commands.REFRESH_PLAY_CHIPS, answer);
		}

		// Answer: OPCODE, RESULT_MESSAGE, IN_PLAY_PLAY_CHIPS, IN_PLAY_REAL_CHIPS.
		private void GetInPlayChips(Session session, ISFSObject p)
		{
			Account account = session.Account;
			if (account == null)
			{
				Fail(session, Commands.GET_IN_PLAY_CHIPS, Opcodes.NOT_LOGGED_IN, "Please login.");
				return;
			}
			ISFSObject answer = Result(Opcodes.OK, "In play chips.");
			answer.PutUtfString(Keys.IN_PLAY_PLAY_CHIPS, Account.Amount(account.InPlayPlayChips));
			answer.PutUtfString(Keys.IN_PLAY_REAL_CHIPS, Account.Amount(account.InPlayRealChips));
			session.SendExtension(Commands.GET_IN_PLAY_CHIPS, answer);
		}

		private void LoggedIn(Session session, string cmd, Account account, string sessionId, string message)
		{
			session.Account = account;
			server.Accounts.BindSession(sessionId, account);
			server.Say("connection " + session.Id + " (" + session.UserName + ") proved " + account.Name);
			ISFSObject answer = Result(Opcodes.OK, message);
			answer.PutUtfString(Keys.USER_ID, account.Id);
			answer.PutUtfString(Keys.USER_NAME, account.Name);
			ISFSObject info = new SFSObject();
			PutUser(info, account);
			info.PutUtfString(Keys.TOKEN, account.Token);
			answer.PutSFSObject(Keys.USER_INFO, info);
			session.SendExtension(cmd, answer);
		}

		private static void PutUser(ISFSObject target, Account account)
		{
			target.PutUtfString(Keys.USER_ID, account.Id);
			target.PutUtfString(Keys.USER_NAME, account.Name);
			target.PutUtfString(Keys.USER_LEVEL, account.Level);
			target.PutUtfString(Keys.PLAY_CHIPS, Account.Amount(account.PlayChips));
			target.PutUtfString(Keys.REALS_CHIPS, Account.Amount(account.RealChips));
			target.PutUtfString(Keys.BONUS_CHIPS, Account.Amount(account.BonusChips));
			target.PutUtfString(Keys.POINT_CHIPS, Account.Amount(account.Points));
		}

		private void Fail(Session session, string cmd, string opcode, string message)
		{
			server.Say(session.UserName + ": " + cmd + " refused: " + message);
			Answer(session, cmd, opcode, message);
		}

		private static void Answer(Session session, string cmd, string opcode, string message)
		{
			session.SendExtension(cmd, Result(opcode, message));
		}

		internal static ISFSObject Result(string opcode, string message)
		{
			ISFSObject answer = new SFSObject();
			answer.PutUtfString(Keys.OPCODE, opcode);
			answer.PutUtfString(Keys.RESULT_MESSAGE, message);
			return answer;
		}
	}
}
