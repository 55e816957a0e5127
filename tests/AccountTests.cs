/*
 * Exercises the client's account flows against one shared game server: connecting, reconnecting,
 * registering, logging in and out, session login, password change, forgot-password and the chip
 * balance. Each test drives a Game with text commands ("set", "click", "toggle", "press") and
 * reads widgets back through Show. Show gives "active" or "inactive", "active: <text>" for a shown
 * message, or a value such as "450.00" or "signal/1". Answers that come back from the server are
 * awaited with Until, while checks the client makes locally are asserted at once. Any shared state
 * a test changes (server running, lag, console output, culture) is restored in a finally block.
 */
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

// Connection, account and balance, typed and clicked as a player would.
[Collection("server")]
public class AccountTests
{
	/// <summary>
	/// Shared by every test in the "server" collection through the fixture, so a test that changes
	/// its state must put it back.
	/// </summary>
	readonly GameServer server;

	public AccountTests(ServerFixture fixture)
	{
		server = fixture.Server;
		// xUnit builds a new instance for each test, so this runs before every test; the logout
		// test sets 1, and a value left over would make its logout refuse.
		ApplicationModel.gameBoards = 0;
	}

	[Fact]
	public void ConnectsLogsInTheTemporaryGuestAndShowsTheSignal()
	{
		Game game = new Game().AtLogin();
		Assert.Equal("inactive", game.Show("DashboardView.signalOff"));
		// The signal image's sprite is a blank asset named after its resource path, so Show reads
		// "signal/…"; "signal/1" below is one bar.
		game.Until(() => game.Show("DashboardView.signalOn").StartsWith("signal/"), "a lag report");
	}

	[Fact]
	public void RetriesEverySecondWhileTheServerIsDownThenConnects()
	{
		// Stopped before the Game exists so its first connect fails; the finally restarts the
		// server even when the wait fails, keeping it up for later tests.
		server.Stop();
		Game game = new Game();
		try
		{
			game.Until(() => game.Show("DialogSimpleMessageView.messageText").Contains("ReConnecting to server..."), "the retry message");
		}
		finally
		{
			server.Start();
		}
		// After the restart the client's own retry has to reach the login.
		game.AtLogin();
		Assert.Equal("inactive", game.Show("DashboardView.signalOff"));
	}

	[Fact]
	public void LostConnectionShowsTheDisconnectDialogAndReconnects()
	{
		Game game = new Game().LoggedIn("carol", "carol123");
		server.Kick("carol");
		game.Until(() => game.Show("DialogOuterController.dialogDisconnect").StartsWith("active"), "the disconnect dialog");
		// Both must hold: the socket is back, and the session login has filled in the user again.
		game.Until(() => ServerManager.Instance.isConnected() && DashboardController.getUserStatic() != null, "the reconnection and the session login");
		Assert.Equal("carol", DashboardController.getUserStatic().nickName);
	}

	[Fact]
	public void LagOverTheLimitAtATableTurnsOnAutomaticMode()
	{
		// Server replies are delayed by 400 ms for this test only; it is reset in the finally.
		server.LagMs = 400;
		try
		{
			Game game = new Game().LoggedIn("carol", "carol123").JoinFunTable("500");
			game.Until(() => server.Received.Any(r => r.Cmd == "JOIN_BACK" && r.Params.GetUtfString("IS_JOIN_BACK") == "0"), "JOIN_BACK 0");
			game.Until(() => game.Show("DashboardView.signalOn") == "signal/1", "one signal bar");
			// Engine.errors stays empty only if nothing went wrong in the client while the lag was
			// handled.
			Assert.Empty(Engine.errors);
		}
		finally
		{
			server.LagMs = 0;
		}
	}

	[Fact]
	public void RegistersANewUserAndShowsItOnTheDashboard()
	{
		Game game = new Game().AtLogin();
		game.Do("click DashboardView.openSignUpDialog");
		game.Do("set LoginRegistrationView.nickName reg" + game.GetHashCode() % 10000);
		game.Do("set LoginRegistrationView.password secret1");
		game.Do("click LoginRegistrationView.signup");
		// Asserted without waiting: with the email still empty, the client refuses before sending
		// anything.
		Assert.Equal("Please fill all fields.", game.Show("LoginRegistrationView.regError"));
		game.Do("set LoginRegistrationView.emailid reg" + game.GetHashCode() % 10000 + "@mail.example");
		game.Do("click LoginRegistrationView.signup");
		game.Until(() => game.Show("DialogSimpleMessageView.messageText") == "active: Registered successfully", "the registration");
		// A new account starts with 10000 chips, shown with two decimals.
		Assert.Equal("10000.00", game.Show("DashboardView.playChips"));
		Assert.Equal("active", game.Show("DashboardView.loggedIn"));
	}

	[Fact]
	public void RegistrationOfATakenNameShowsTheServersAnswer()
	{
		Game game = new Game().AtLogin();
		game.Do("set LoginRegistrationView.nickName alice");
		game.Do("set LoginRegistrationView.password secret1");
		game.Do("set LoginRegistrationView.emailid other@mail.example");
		game.Do("click LoginRegistrationView.signup");
		game.Until(() => game.Show("LoginRegistrationView.regError") == "Username already exists.", "the refusal");
		Assert.Null(DashboardController.getUserStatic());
	}

	[Fact]
	public void LogsInAndRemembersTheNameForTheNextStartButNotThePasswordNorLogsTheToken()
	{
		Game game = new Game().LoggedIn("alice", "alice123");
		// Her balance as the server keeps it: the table tests' games move her chips.
		Assert.Equal(Account.Amount(server.Accounts.FindByName("alice").PlayChips), game.Show("DashboardView.playChips"));
		Assert.Equal(string.Empty, game.Show("LoginRegistrationView.passwordLogin"));

		game = new Game().AtLogin();
		game.Do("set LoginRegistrationView.nickNameLogin alice");
		game.Do("set LoginRegistrationView.passwordLogin alice123");
		game.Do("toggle LoginRegistrationView.remeber on");
		// Debug.Log writes to the console, so swapping Console.Out captures everything the client
		// logs during the login; the finally restores it.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try
		{
			game.Do("click LoginRegistrationView.login");
			game.Until(() => DashboardController.getUserStatic() != null, "logged in");
		}
		finally
		{
			System.Console.SetOut(console);
		}
		// The token must appear only masked, and the real token from the server's record must not
		// appear at all.
		Assert.Contains("user.token=***", log.ToString());
		Assert.DoesNotContain(server.Accounts.FindByName("alice").Token, log.ToString());
		// A new Game stands for the next start; after 1.5 s the name must come back from the saved
		// prefs, the password must not.
		game = new Game();
		game.Wait(1.5f);
		Assert.Equal("alice", game.Show("LoginRegistrationView.nickNameLogin"));
		Assert.Equal(string.Empty, game.Show("LoginRegistrationView.passwordLogin"));
		// The prefs file on disk must not hold the password either.
		Assert.DoesNotContain("alice123", System.IO.File.ReadAllText(PlayerPrefs.path));
	}

	[Fact]
	public void LoginChecksItsFieldsAndShowsARefusal()
	{
		Game game = new Game().AtLogin();
		// The trailing space sets the field to an empty string.
		game.Do("set LoginRegistrationView.nickNameLogin ");
		game.Do("set LoginRegistrationView.passwordLogin ");
		game.Do("click LoginRegistrationView.login");
		// Empty fields are refused locally, so the message is there at once; only the wrong
		// password needs the server.
		Assert.Equal("Please enter your username and password.", game.Show("LoginRegistrationView.loginError"));
		game.Do("set LoginRegistrationView.nickNameLogin alice");
		game.Do("click LoginRegistrationView.login");
		Assert.Equal("Please enter your password.", game.Show("LoginRegistrationView.loginError"));
		game.Do("set LoginRegistrationView.passwordLogin wrong");
		game.Do("click LoginRegistrationView.login");
		game.Until(() => game.Show("LoginRegistrationView.loginError") == "Invalid username or password.", "the refusal");
		Assert.Null(DashboardController.getUserStatic());
	}

	[Fact]
	public void AKnownSessionLogsStraightIn()
	{
		// Nothing is typed: the argument given to Game alone must lead to alice's login.
		Game game = new Game("session-alice");
		game.Until(() => DashboardController.getUserStatic() != null, "the session login");
		Assert.Equal("alice", DashboardController.getUserStatic().nickName);
		Assert.Equal("active", game.Show("DashboardView.loggedIn"));
	}

	[Fact]
	public void LogoutAsksFirstIsRefusedWithATableOpenAndReturnsToTheLogin()
	{
		Game game = new Game().LoggedIn("carol", "carol123");
		// One open table makes logout refuse with the message asserted below.
		ApplicationModel.gameBoards = 1;
		game.Do("click LoginRegistrationView.logout");
		// The short wait lets the confirm dialog appear before its Yes button is pressed.
		game.Wait(0.1f);
		game.Do("press DialogJoinConfirm Buttons/Yes");
		Assert.Equal("active: Please close the game windows before you logout.", game.Show("DialogSimpleMessageView.messageText"));
		Assert.NotNull(DashboardController.getUserStatic());

		ApplicationModel.gameBoards = 0;
		game.Do("click LoginRegistrationView.logout");
		game.Wait(0.1f);
		game.Do("press DialogJoinConfirm Buttons/Yes");
		game.Wait(0.5f);
		Assert.Null(DashboardController.getUserStatic());
		Assert.Equal("active", game.Show("DashboardView.dialogLogin"));
		// After logout the balance shows "0", without decimals.
		Assert.Equal("0", game.Show("DashboardView.playChips"));
	}

	[Fact]
	public void ChangesThePasswordAfterItsChecks()
	{
		Game game = new Game().LoggedIn("carol", "carol123");
		game.Do("click DashboardView.changePassword");
		Change(game, "carol123", "carol456", "carol457");
		// A retyped password that differs is caught locally, without a server round trip.
		Assert.Equal("Re-Typed Password not match", game.Show("LoginRegistrationView.error"));
		Change(game, "wrong", "carol456", "carol456");
		// Waits until the progress message is replaced, then checks that what replaced it is not
		// the success message.
		game.Until(() => game.Show("DialogSimpleMessageView.messageText") != "active: Password Changing...", "the refusal");
		Assert.NotEqual("active: Password changed successfully.", game.Show("DialogSimpleMessageView.messageText"));
		Change(game, "carol123", "carol456", "carol456");
		game.Until(() => game.Show("DialogSimpleMessageView.messageText") == "active: Password changed successfully.", "the change");
		// Changed back so that later tests can still log carol in with carol123.
		Change(game, "carol456", "carol123", "carol123");
		game.Until(() => game.Show("DialogSimpleMessageView.messageText") == "active: Password changed successfully.", "the change back");
	}

	/// <summary>
	/// Fills the three password fields and submits; the caller checks the outcome.
	/// </summary>
	static void Change(Game game, string old, string now, string retyped)
	{
		game.Do("set LoginRegistrationView.oldPassword " + old);
		game.Do("set LoginRegistrationView.newPassword " + now);
		game.Do("set LoginRegistrationView.reNewPassword " + retyped);
		game.Do("click LoginRegistrationView.changePassword");
	}

	[Fact]
	public void ForgotPasswordPostsTheEmailAndShowsTheSitesAnswer()
	{
		Game game = new Game().AtLogin();
		game.Do("click DashboardView.openForgotDialog");
		game.Do("set ForgotView.email not-an-email");
		game.Do("click ForgotView.send");
		// A malformed address is refused locally, so the message is there at once.
		Assert.Equal("Please enter valid email id", game.Show("ForgotView.error"));
		game.Do("set ForgotView.email nobody@example.com");
		game.Do("click ForgotView.send");
		game.Until(() => game.Show("DialogSimpleMessageView.messageText") == "active: No account is registered with nobody@example.com.", "the refusal");
		// After a refusal the address stays in the field; after success it is cleared.
		Assert.Equal("nobody@example.com", game.Show("ForgotView.email"));
		game.Do("set ForgotView.email alice@example.com");
		game.Do("click ForgotView.send");
		game.Until(() => game.Show("DialogSimpleMessageView.messageText").Contains("reset your password"), "the site's answer");
		Assert.Equal(string.Empty, game.Show("ForgotView.email"));
		// The site's form post is recorded by the server, so the email actually sent can be
		// checked.
		Assert.Contains(server.SiteRequests, r => r.Path == "/forgot-password" && r.Form["email"] == "alice@example.com");
	}

	[Fact]
	public void RefreshedChipsAndInPlayChipsAreShownOnADeviceWritingDecimalCommas()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// Decimal comma and dot grouping: read with this culture, "10000.00" would become 1000000,
		// which the numeric asserts below would catch.
		System.Globalization.CultureInfo commas = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		commas.NumberFormat.NumberDecimalSeparator = ",";
		commas.NumberFormat.NumberGroupSeparator = ".";
		System.Globalization.CultureInfo.CurrentCulture = commas;
		try
		{
			Game game = new Game().LoggedIn("bobby", "bobby123");
			Assert.Equal("450.00", game.Show("DashboardView.playChips"));
			Assert.Equal(450, DashboardController.getUserStatic().playChips);
			game.Do("click DashboardView.refreshPlayChips");
			game.Until(() => game.Show("DashboardView.playChips") == "10000.00", "the refreshed balance");
			Assert.Equal(10000, DashboardController.getUserStatic().playChips);
			// Hovering the in-play chips shows a tooltip with the amount at play.
			game.Do("click InPlayChipsView.OnPointerEnter");
			game.Until(() => game.Show("InPlayChipsView.playChips.ToolTipView") == "In Play 200.00", "the in-play chips");
		}
		finally
		{
			// The culture is global to the thread, so it is restored even when an assert fails.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}
}
