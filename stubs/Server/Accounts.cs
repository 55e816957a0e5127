// Stand-in of the game server: the accounts (players and their chips), kept in memory and seeded from the data file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Text.Json;

namespace Server
{
	public sealed class Account
	{
		public string Id { get; internal set; }
		public string Name { get; internal set; }
		public string Password { get; internal set; }
		public string Email { get; internal set; }
		public string Level { get; internal set; }
		// Appended to the site's page addresses by the client.
		public string Token { get; internal set; }
		public decimal PlayChips { get; internal set; }
		public decimal RealChips { get; internal set; }
		public decimal BonusChips { get; internal set; }
		public decimal Points { get; internal set; }
		// Chips the player has on tables.
		public decimal InPlayPlayChips { get; internal set; }
		public decimal InPlayRealChips { get; internal set; }

		// Amounts go on the wire as text with two decimals, e.g. "2500.50".
		public static string Amount(decimal value)
		{
			return value.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}

	// All members are safe to call from any thread.
	public sealed class AccountStore
	{
		private readonly object sync = new object();
		private readonly List<Account> accounts = new List<Account>();
		// Session id (the site's PHP session) -> account it logged in.
		private readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
		private readonly Account newUser;
		private readonly decimal playChipsRefill;
		private int nextId;

		// root: the data file's root object; see data.json.
		internal AccountStore(JsonElement root)
		{
			JsonElement element;
			newUser = root.TryGetProperty("newUser", out element) ? ReadAccount(element, false) : new Account { Level = "1" };
			playChipsRefill = root.TryGetProperty("playChipsRefill", out element) ? element.GetDecimal() : 10000m;
			if (root.TryGetProperty("users", out element))
			{
				foreach (JsonElement user in element.EnumerateArray())
				{
					Account account = ReadAccount(user, true);
					if (FindByName(account.Name) != null || FindByEmail(account.Email) != null || accounts.Any(a => a.Id == account.Id))
					{
						throw new FormatException("data file: user " + account.Name + " repeats a name, email or id");
					}
					accounts.Add(account);
					JsonElement list;
					if (user.TryGetProperty("sessions", out list))
					{
						foreach (JsonElement session in list.EnumerateArray())
						{
							sessions[session.GetString()] = account;
						}
					}
				}
			}
			nextId = 1001;
			foreach (Account account in accounts)
			{
				int id;
				if (int.TryParse(account.Id, NumberStyles.None, CultureInfo.InvariantCulture, out id) && id >= nextId)
				{
					nextId = id + 1;
				}
			}
		}

		// The play chips REFRESH_PLAY_CHIPS tops an account up to.
		public decimal PlayChipsRefill
		{
			get { return playChipsRefill; }
		}

		public IList<Account> All
		{
			get
			{
				lock (sync)
				{
					return accounts.ToList();
				}
			}
		}

		// Names and emails are compared without regard to case.
		public Account FindByName(string name)
		{
			lock (sync)
			{
				return accounts.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
			}
		}

		public Account FindByEmail(string email)
		{
			lock (sync)
			{
				return accounts.FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
			}
		}

		public Account FindById(string id)
		{
			lock (sync)
			{
				return accounts.FirstOrDefault(a => a.Id == id);
			}
		}

		// The account that last logged in with this session id, or null.
		public Account FindBySession(string session)
		{
			lock (sync)
			{
				Account account;
				if (string.IsNullOrEmpty(session) || !sessions.TryGetValue(session, out account))
				{
					return null;
				}
				return account;
			}
		}

		internal void BindSession(string session, Account account)
		{
			if (string.IsNullOrEmpty(session))
			{
				return;
			}
			lock (sync)
			{
				sessions[session] = account;
			}
		}

		internal void UnbindSessions(Account account)
		{
			lock (sync)
			{
				foreach (string session in sessions.Where(s => s.Value == account).Select(s => s.Key).ToList())
				{
					sessions.Remove(session);
				}
			}
		}

		// The reason a registration is refused, or null when it may go ahead.
		internal string CheckRegistration(string name, string email, string password)
		{
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
			{
				return "Please fill all fields.";
			}
			if (name.Length < 4 || name.Length > 10)
			{
				return "Username should be 4 to 10 characters only.";
			}
			if (!IsNameAllowed(name))
			{
				return "This username is not allowed.";
			}
			if (password.Length < 5 || password.Length > 30)
			{
				return "You must be provide at least 5 to 30 characters for password.";
			}
			if (!IsValidEmail(email))
			{
				return "You have entered an invalid email address.";
			}
			return null;
		}

		// Adds the account unless the name or email is taken; then the reason is given instead.
		internal Account Register(string name, string email, string password, out string refusal)
		{
			lock (sync)
			{
				if (FindByName(name) != null)
				{
					refusal = "Username already exists.";
					return null;
				}
				if (FindByEmail(email) != null)
				{
					refusal = "Email id already registered.";
					return null;
				}
				Account account = new Account
				{
					Id = (nextId++).ToString(CultureInfo.InvariantCulture),
					Name = name,
					Password = password,
					Email = email,
					Level = newUser.Level,
					Token = Guid.NewGuid().ToString("N"),
					PlayChips = newUser.PlayChips,
					RealChips = newUser.RealChips,
					BonusChips = newUser.BonusChips,
					Points = newUser.Points,
				};
				accounts.Add(account);
				refusal = null;
				return account;
			}
		}

		// The client takes any user whose name contains "Guest" for a guest, so such names are
		// kept for the guests the server names.
		internal static bool IsNameAllowed(string name)
		{
			return name.IndexOf("Guest", StringComparison.OrdinalIgnoreCase) < 0;
		}

		internal static bool IsValidEmail(string email)
		{
			try
			{
				return new MailAddress(email).Address == email;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		private static Account ReadAccount(JsonElement element, bool user)
		{
			Account account = new Account();
			if (user)
			{
				account.Id = Required(element, "id");
				account.Name = Required(element, "name");
				account.Password = Required(element, "password");
				account.Email = Required(element, "email");
				account.Token = Text(element, "token") ?? Guid.NewGuid().ToString("N");
			}
			account.Level = Text(element, "level") ?? "1";
			account.PlayChips = Number(element, "playChips");
			account.RealChips = Number(element, "realChips");
			account.BonusChips = Number(element, "bonusChips");
			account.Points = Number(element, "points");
			account.InPlayPlayChips = Number(element, "inPlayPlayChips");
			account.InPlayRealChips = Number(element, "inPlayRealChips");
			return account;
		}

		private static string Required(JsonElement element, string name)
		{
			string value = Text(element, name);
			if (string.IsNullOrEmpty(value))
			{
				throw new FormatException("data file: a user has no " + name);
			}
			return value;
		}

		private static string Text(JsonElement element, string name)
		{
			JsonElement value;
			return element.TryGetProperty(name, out value) ? value.GetString() : null;
		}

		private static decimal Number(JsonElement element, string name)
		{
			JsonElement value;
			return element.TryGetProperty(name, out value) ? value.GetDecimal() : 0m;
		}
	}
}
