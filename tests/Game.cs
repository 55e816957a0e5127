using System;
using System.Diagnostics;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

/// <summary>The server stand-in on 127.0.0.1 (ports 9933 and 9980, as the program's settings point), one for all tests.</summary>
public sealed class ServerFixture : IDisposable
{
	public readonly GameServer Server = new GameServer();

	public ServerFixture()
	{
		Server.Start();
	}

	public void Dispose()
	{
		Server.Stop();
	}
}

/// <summary>A test at a table: the dealer quick while it runs; after it the table is left as its leave button
/// leaves it (a seat at a dealt game outlasts a lost connection), so that the next test finds no seat of this one,
/// and the dealer's times are put back.</summary>
public sealed class QuickTable : IDisposable
{
	readonly GameServer server;
	readonly DealerTimes saved = new DealerTimes();

	public QuickTable(GameServer server)
	{
		this.server = server;
		ApplicationModel.gameBoards = 0;
		Copy(server.DealerTimes, saved);
		server.DealerTimes.Scale(0.2);
		server.DealerTimes.TurnSeconds = 30;
	}

	public void Dispose()
	{
		GameBoardController board = UnityEngine.Object.FindObjectOfType<GameBoardController>();
		if (board != null) board.leaveTable();
		for (int i = 0; i < 30; i++)
		{
			Engine.Step(Player.FrameTime);
			Thread.Sleep(10);
		}
		if (UnityEngine.Object.FindObjectOfType<GameBoardController>() != null) GameWindowsController.leaveTable();
		Thread.Sleep(300);
		Copy(saved, server.DealerTimes);
	}

	static void Copy(DealerTimes from, DealerTimes to)
	{
		foreach (var p in typeof(DealerTimes).GetProperties())
			p.SetValue(to, p.GetValue(from));
	}
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}

/// <summary>A run of the program as the host starts it, stepped with a fixed frame time against the server stand-in.</summary>
public class Game
{
	public readonly Player Player;
	static int sessions;

	public Game(string session = null)
	{
		Player = new Player("http://127.0.0.1/?session=" + (session ?? "test-session-" + Interlocked.Increment(ref sessions)));
	}

	/// <summary>Runs frames until the condition holds, letting the network answer in between; fails after ten seconds.</summary>
	public void Until(Func<bool> condition, string what)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!Holds(condition))
		{
			if (watch.ElapsedMilliseconds > 10000) throw new Xunit.Sdk.XunitException("timed out waiting for " + what + (Engine.errors.Count > 0 ? "; the scripts threw: " + Engine.errors[0] : string.Empty));
			Player.Step(Player.FrameTime);
			Thread.Sleep(2);
		}
	}

	static bool Holds(Func<bool> condition)
	{
		try
		{
			return condition();
		}
		catch (ArgumentException)
		{
			return false;
		}
	}

	/// <summary>Runs frames for the given game time, letting the network answer in between.</summary>
	public void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += Player.FrameTime)
		{
			Player.Step(Player.FrameTime);
			Thread.Sleep(2);
		}
	}

	public string Do(string line)
	{
		string answer = Player.Execute(line);
		Assert.DoesNotContain("error", answer);
		return answer;
	}

	public string Show(string path)
	{
		return Player.Show(Player.Field(path));
	}

	/// <summary>Started, connected and greeted with the login dialog, as a player with no session sees it.</summary>
	public Game AtLogin()
	{
		Until(() => Engine.activeSceneName == "Main Manue", "scene 1");
		Until(() => Show("LoginRegistrationView.loginError") != string.Empty, "the session refused");
		return this;
	}

	/// <summary>The rows a list container of the lobby shows now.</summary>
	public int Rows(string container)
	{
		return ((GameObject)Player.Field(container)).transform.childCount;
	}

	/// <summary>The text of a row's part, as "Bet" of row 0.</summary>
	public string Cell(string container, int row, string part)
	{
		return GameUtil.findGameObject(((GameObject)Player.Field(container)).transform.GetChild(row).gameObject, part).GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>Signed up as a new player, so that the chips a test moves are no other test's.</summary>
	public Game SignedUp(string name)
	{
		AtLogin();
		Do("click DashboardView.openSignUpDialog");
		Do("set LoginRegistrationView.nickName " + name);
		Do("set LoginRegistrationView.password secret1");
		Do("set LoginRegistrationView.emailid " + name + "@mail.example");
		Do("click LoginRegistrationView.signup");
		Until(() => DashboardController.getUserStatic() != null && ServerManager.Instance.isConnected(), "registered");
		Wait(0.5f);
		return this;
	}

	public Game LoggedIn(string name, string password)
	{
		AtLogin();
		Do("set LoginRegistrationView.nickNameLogin " + name);
		Do("set LoginRegistrationView.passwordLogin " + password);
		Do("click LoginRegistrationView.login");
		Until(() => DashboardController.getUserStatic() != null && ServerManager.Instance.isConnected(), "logged in");
		Wait(0.5f);
		return this;
	}

	/// <summary>Logged in, the fun tab open, a row's Join pressed with that buy-in: the table window is open.</summary>
	public Game JoinFunTable(string chips = "500", int row = 0)
	{
		Until(() => DashboardController.getUserStatic() != null && ServerManager.Instance.isConnected(), "logged in");
		Wait(0.5f);
		Do("click DashboardView.payForFunOpen");
		Do("click DashboardView.Playfun");
		Do("click DashboardView.fPointsRummyOpen");
		Until(() => Show("TableView.funListContainer").StartsWith("active") && Player.Field("TableView.funListContainer") is GameObject list && list.transform.childCount > 0, "the fun list");
		Do("press TableView.funListContainer #" + row + "/Join");
		Wait(0.1f);
		Do("set DialogBuyIn.chips " + chips);
		Do("click DialogBuyIn.okButton.onClick");
		Until(() => UnityEngine.Object.FindObjectOfType<GameBoardController>() != null, "the table window");
		return this;
	}

	/// <summary>The open table window's board (the template's stays inactive).</summary>
	public GameBoardView Board()
	{
		GameBoardView[] boards = UnityEngine.Object.FindObjectsOfType<GameBoardView>();
		return boards.Length == 0 ? null : boards[0];
	}
}
