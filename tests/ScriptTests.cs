/*
 * Exercises scripts as the loaded scenes hold them: the scene's ResultManagement on full hands,
 * scene 1's UI pieces once the lobby is shown, scene 2's tweens after the play button, and the
 * left menu slide. Game.Wait and Player.Step advance time, and several checks use ranges because
 * tween positions depend on where a step lands. The constructor zeroes
 * ApplicationModel.gameBoards, since LobbyTests changes that shared counter.
 */
using System;
using System.IO;
using System.Linq;
using Server;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static RulesTests;

// Hand scoring by the scene's ResultManagement, the UI scripts where scene 1 holds them (picture crop,
// canvas fitting, list view, form rows and toggles, keyboard, tooltips, toasts, browser), the tween scripts of scene 2
// and the panel slides.
[Collection("server")]
public class ScriptTests
{
	readonly GameServer server;

	public ScriptTests(ServerFixture fixture)
	{
		server = fixture.Server;
		ApplicationModel.gameBoards = 0;
	}

	/// <summary>
	/// Wraps the given groups as one declared hand, in the form resultFinalCount reads.
	/// </summary>
	static ISFSArray Hand(params ISFSArray[] groups)
	{
		ISFSArray hand = new SFSArray();
		foreach (ISFSArray g in groups)
			hand.AddSFSArray(g);
		return hand;
	}

	[Fact]
	public void DealtHandDeclaredInSequencesAndSetsCountsNothing()
	{
		new Game().AtLogin();
		// Uses the ResultManagement found among the login scene's objects, not a fresh one from
		// Scorer.
		ResultManagement scorer = Engine.Find<ResultManagement>();
		// The nine of spades is the cut joker; 15 a printed joker.
		ISFSObject cut = Card(4, 9);
		ISFSArray hand = Hand(Group(1, 5, 1, 6, 1, 7, 1, 8), Group(2, 10, 2, 11, 3, 15), Group(1, 12, 2, 12, 3, 12), Group(1, 13, 3, 13, 4, 9));
		// Group sizes 4 + 3 + 3 + 3 confirm a full 13-card hand.
		Assert.Equal(13, Enumerable.Range(0, 4).Sum(i => hand.GetSFSArray(i).Count));
		Assert.Equal(0, scorer.resultFinalCount(hand, cut));
	}

	[Fact]
	public void SequencesRunPastTheAceAndJokersBridgeGaps()
	{
		ResultManagement r = Scorer();
		ISFSObject cut = Card(4, 9);
		// Q-K-A and A-2-3-4 are both pure, so 14 sits at either end of a run. A repeated 5 is not
		// a run.
		Assert.True(r.isPureLife(Group(3, 12, 3, 13, 3, 14)));
		Assert.True(r.isPureLife(Group(3, 14, 3, 2, 3, 3, 3, 4)));
		Assert.False(r.isPureLife(Group(3, 5, 3, 5, 3, 6)));
		// One joker bridges Q to A. Two jokers fill 5 and 6 between 4 and 7, but one cannot fill
		// the three-value gap from 4 to 8. Jokers alone still make an impure run.
		Assert.True(r.isParseLife(Group(2, 12, 1, 15, 2, 14), cut));
		Assert.True(r.isParseLife(Group(2, 4, 2, 7, 1, 15, 2, 16), cut));
		Assert.False(r.isParseLife(Group(2, 4, 2, 8, 1, 15), cut));
		Assert.True(r.isParseLife(Group(1, 15, 2, 16, 3, 9), cut));
		Assert.True(r.isParseSet(Group(1, 7, 1, 15, 3, 9), cut));
		// Four sevens plus a joker make five cards, one more than a set may hold.
		Assert.False(r.isParseSet(Group(1, 7, 2, 7, 3, 7, 4, 7, 1, 15), cut));
	}

	[Fact]
	public void LongPureSequenceCountsOnceForEachThreeCards()
	{
		ResultManagement r = Scorer();
		ISFSObject cut = Card(4, 9);
		// Six cards make two sequences, so the rest alone counts: a 5 and a king (10); the joker counts nothing.
		Assert.Equal(15, r.resultFinalCount(Hand(Group(1, 3, 1, 4, 1, 5, 1, 6, 1, 7, 1, 8), Group(2, 5, 3, 13, 2, 9)), cut));
		// Five cards are one sequence: every card counts.
		Assert.Equal(3 + 4 + 5 + 6 + 7 + 15, r.resultFinalCount(Hand(Group(1, 3, 1, 4, 1, 5, 1, 6, 1, 7), Group(2, 5, 3, 13, 2, 9)), cut));
	}

	/// <summary>
	/// Waits 1.5 s after the login screen appears, so scene 1's start-up work has run before the
	/// checks.
	/// </summary>
	static Game InLobby()
	{
		Game game = new Game().AtLogin();
		game.Wait(1.5f);
		return game;
	}

	[Fact]
	public void LogsInFromTheKeyboardTabbingToThePasswordAndPressingEnter()
	{
		Game game = InLobby();
		// Tab with nothing selected does nothing.
		EventSystem.current.SetSelectedGameObject(null);
		// With nothing selected, Tab must select nothing and log no engine error.
		game.Do("key Tab");
		Assert.Null(EventSystem.current.currentSelectedGameObject);
		Assert.Empty(Engine.errors);
		// Enter held for three frames submits once.
		int clicks = 0;
		// Counts clicks on the SubmitButton named Login; holding Return for three frames must give
		// exactly one.
		UnityEngine.Object.FindObjectsOfType<SubmitButton>().Single(b => b.name == "Login").onClick.AddListener(() => clicks++);
		Input.Press(KeyCode.Return);
		game.Wait(3 * Player.FrameTime);
		Input.Release(KeyCode.Return);
		Assert.Equal(1, clicks);
		// Clicking the nickname field selects it, so each later Tab moves on, first to the
		// password and then to Login.
		game.Do("click LoginRegistrationView.nickNameLogin.OnPointerClick");
		game.Do("set LoginRegistrationView.nickNameLogin carol");
		game.Do("key Tab");
		Assert.Equal("passwordLogin", EventSystem.current.currentSelectedGameObject.name);
		game.Do("set LoginRegistrationView.passwordLogin carol123");
		game.Do("key Tab");
		Assert.Equal("Login", EventSystem.current.currentSelectedGameObject.name);
		game.Do("key Return");
		game.Until(() => DashboardController.getUserStatic() != null, "the login");
		Assert.Equal("carol", DashboardController.getUserStatic().nickName);

		// The dialog is gone, so Enter presses nothing.
		game.Wait(0.5f);
		// Login requests are counted once the dialog has closed; another Return must add none.
		int logins = server.Received.Count(r => r.Cmd == "LOGIN");
		game.Do("key Return");
		game.Wait(0.5f);
		Assert.Equal(logins, server.Received.Count(r => r.Cmd == "LOGIN"));
	}

	[Fact]
	public void PictureIsCroppedRoundAndTheCanvasFittedToTheScreen()
	{
		InLobby();
		DashboardView dashboard = Engine.Find<DashboardView>();
		Texture2D round = dashboard.userPictureImg.sprite.texture;
		// The 4-pixel crop is clear at the corner but white at the centre and at the middle of the
		// left edge, so it is a circle.
		Assert.Equal(4, round.width);
		Assert.Equal(Color.clear, round.GetPixel(0, 0));
		Assert.Equal(Color.white, round.GetPixel(2, 2));
		Assert.Equal(Color.white, round.GetPixel(0, 2));
		// 1280x720 against 1024x768: a square keeps the smaller factor, other sizes take each axis's.
		Assert.Equal(new Vector2(93.75f, 93.75f), dashboard.userPictureImg.GetComponent<RectTransform>().sizeDelta);
		Assert.Equal(new Vector2(500, 281.25f), Engine.Find<ListViewImpl>().GetComponent<RectTransform>().sizeDelta);
	}

	[Fact]
	public void ListViewBuildsItsScrollingPartsAndDrawsTheAdaptersRows()
	{
		InLobby();
		GameObject list = Engine.Find<ListViewImpl>().listViewGameObject;
		Assert.NotNull(list.GetComponent<ScrollRect>());
		Assert.Equal("Handle", list.transform.Find("Scrollbar Vertical/Sliding Area/Handle").name);
		// Four children under Viewport/Content are the rows the adapter drew.
		Assert.Equal(4, list.transform.Find("Viewport/Content").childCount);
	}

	[Fact]
	public void FormRowsLightUpWhenChosenAndOneStartDelayIsOnAtATime()
	{
		Game game = new Game().LoggedIn("carol", "carol123");
		game.Do("click DashboardView.openCreateTableDialog");
		game.Wait(0.1f);
		CreateTableView form = Engine.Find<CreateTableView>();
		game.Do("press CreateTableView.gameTypeRowConatiner #2");
		// The chosen row turns pure green and the others stay white. Choosing another row turns
		// the first back to white.
		Assert.Equal(new Color(0, 1, 0), form.gameTypeRowConatiner.transform.GetChild(2).GetComponent<Image>().color);
		Assert.Equal(Color.white, form.gameTypeRowConatiner.transform.GetChild(0).GetComponent<Image>().color);
		game.Do("press CreateTableView.gameTypeRowConatiner #0");
		Assert.Equal(Color.white, form.gameTypeRowConatiner.transform.GetChild(2).GetComponent<Image>().color);

		Toggle fifteen = form.delayTimeGameToggle.transform.Find("15m").GetComponent<Toggle>();
		// Switching 45m on turns 15m off, since the group keeps one toggle on at a time.
		form.delayTimeGameToggle.transform.Find("45m").GetComponent<Toggle>().isOn = true;
		Assert.False(fifteen.isOn);
		Assert.Equal("45m", form.delayTimeGameToggle.GetComponent<BetterToggleGroup>().Active().name);
		game.Do("press CreateTableView.betRowConatiner #0");
		game.Do("set CreateTableView.passcode 2468");
		game.Do("click CreateTableView.createTable");
		// 45 minutes goes to the server in milliseconds: 45 × 60 × 1000 = 2700000.
		Assert.True(server.WaitForReceived(r => r.Cmd == "CREATE_PRIVATE_TABLE" && r.User == "carol" && r.Params.GetUtfString("GAME_START_DELAY_TIME") == "2700000", 5000));
	}

	[Fact]
	public void TooltipShowsWhileThePointerIsOverAndAToastForItsSeconds()
	{
		Game game = new Game().LoggedIn("bobby", "bobby123");
		game.Do("click InPlayChipsView.OnPointerEnter");
		game.Until(() => game.Show("InPlayChipsView.playChips.ToolTipView") == "In Play 200.00", "the in-play chips");
		ToolTipView tip = ((GameObject)Player.Field("InPlayChipsView.playChips")).GetComponent<ToolTipView>();
		tip.OnPointerEnter(new PointerEventData(EventSystem.current));
		game.Wait(0.1f);
		// GUI.labels holds the labels drawn, so the tip is shown only between pointer enter and
		// exit.
		Assert.Contains("In Play 200.00", GUI.labels);
		tip.OnPointerExit(new PointerEventData(EventSystem.current));
		game.Wait(0.1f);
		Assert.DoesNotContain("In Play 200.00", GUI.labels);

		// A one-second toast is still shown at 0.5 s and gone by 1.2 s.
		ToastView.toastShow("Table is full", 1);
		game.Wait(0.5f);
		Assert.Contains("Table is full", GUI.labels);
		game.Wait(0.7f);
		Assert.DoesNotContain("Table is full", GUI.labels);
	}

	[Fact]
	public void BrowserWindowOnlyLogsItsAddress()
	{
		Game game = InLobby();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured, and the finally block restores it even if the click throws.
		Console.SetOut(log);
		try
		{
			game.Do("click Browser.openWindow http://127.0.0.1:9980/rules");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal("http://127.0.0.1:9980/rules", log.ToString().Trim());
	}

	/// <summary>Scene 2, loaded as the lobby's play button does after its confirm; its scripts start with the next frame.</summary>
	static Game InGameScene()
	{
		Game game = InLobby();
		game.Do("click DashboardView.join");
		game.Wait(0.1f);
		game.Do("press DialogJoinConfirm Buttons/Yes");
		// One frame step lets the new scene's scripts start.
		game.Player.Step(Player.FrameTime);
		Assert.Equal("Game", Engine.activeSceneName);
		return game;
	}

	[Fact]
	public void PlayButtonLoadsTheGameSceneWhoseTweensMoveItsObjects()
	{
		Game game = InGameScene();
		Transform cube = Engine.Find<Basics>().cubeA, target = Engine.Find<Sequences>().target;
		game.Player.Step(0.5f);
		// After 0.5 s the cube sits near (-0.5, 1) and the target near (1, 1).
		Assert.InRange(cube.position.x, -0.6f, -0.4f);
		Assert.InRange(cube.position.y, 0.8f, 1.2f);
		Assert.InRange(target.position.y, 0.8f, 1.2f);
		Assert.InRange(target.position.x, 0.9f, 1.1f);
	}

	[Fact]
	public void CubeGoesToAndFroForeverAndTheSequenceEndsWhereItStartedAfterFourLoops()
	{
		Game game = InGameScene();
		Transform cube = Engine.Find<Basics>().cubeA, target = Engine.Find<Sequences>().target;
		// The sequence's first loop: the rise and turn, then the squash, while it slides 4 to the right.
		game.Player.Step(1f);
		Assert.InRange(target.position.y, 1.9f, 2f);
		Assert.InRange(target.eulerAngles.y, 128f, 135f);
		Assert.InRange(cube.position.y, 1.9f, 2f);
		game.Player.Step(1f);
		Assert.InRange(target.localScale.y, 0.2f, 0.25f);
		Assert.InRange(target.position.x, 3.9f, 4f);
		Assert.InRange(cube.position.y, 0f, 0.1f);
		// After 9 s in all, the sequence's four loops are over and the target is back at the
		// origin with full scale. Half a second later the target has stayed put while the cube is
		// mid-rise again.
		game.Player.Step(7f);
		Assert.Equal(Vector3.zero, target.position);
		Assert.Equal(1f, target.localScale.y);
		game.Player.Step(0.5f);
		Assert.Equal(Vector3.zero, target.position);
		Assert.InRange(cube.position.y, 0.8f, 1.2f);
	}

	[Fact]
	public void LeftMenuSlidesInFromTheLeftAndOutAgain()
	{
		Game game = InLobby();
		DashboardView dashboard = Engine.Find<DashboardView>();
		GameObject menu = dashboard.leftMenu;
		game.Do("click DashboardView.openLeftMenu");
		// Opening puts the menu at -100. It is between -60 and -40 at 0.25 s and at 0 by 0.55 s,
		// with the shade at alpha 0.8.
		Assert.Equal(-100f, menu.transform.localPosition.x);
		Image shade = menu.transform.parent.GetComponent<Image>();
		game.Player.Step(0.25f);
		Assert.InRange(menu.transform.localPosition.x, -60f, -40f);
		game.Player.Step(0.3f);
		Assert.Equal(0f, menu.transform.localPosition.x);
		Assert.Equal(0.8f, shade.color.a, 3);
		game.Do("click DashboardView.closeLeftMenu");
		// Closing slides it back to -100, fades the shade to 0 and deactivates the parent.
		game.Player.Step(0.6f);
		Assert.Equal(-100f, menu.transform.localPosition.x);
		Assert.Equal(0f, shade.color.a, 3);
		Assert.False(menu.transform.parent.gameObject.activeSelf);
	}
}
