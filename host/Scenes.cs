// The host's part: the scenes of the build list, with the scripts each scene holds, as the Unity editor would have
// saved them. Scene content that no script names is left to the engine stand-in's placeholders; only what the code
// cannot find by itself is set here (the shared "MainCamera" object, the window templates, the sound children, the
// parts that scripts no other script names work on).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Engine.AddScene(0, "Splash", Splash);
		Engine.AddScene(1, "Main Manue", MainManue);
		Engine.AddScene(2, "Game", Game);
	}

	static GameObject Obj(string name, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in scripts)
			go.AddComponent(t);
		return go;
	}

	static GameObject Template(string name, params Type[] scripts)
	{
		GameObject go = Obj(name, scripts);
		go.SetActive(false);
		return go;
	}

	static void Splash()
	{
		Obj("Splash", typeof(Splash.SplashView), typeof(Splash.SplashController));
	}

	static void MainManue()
	{
		Obj("ServerManager", typeof(ServerManager));
		GameObject camera = Obj("MainCamera", typeof(DashboardView), typeof(DashboardController), typeof(TableView), typeof(TableController),
			typeof(LoginRegController), typeof(LoginRegistrationView), typeof(GameWindowsController), typeof(LobbyContoller));
		Obj("Animations", typeof(Animations), typeof(ToastView));
		GameObject sound = Obj("SoundManager", typeof(SoundManager));
		foreach (string clip in new[] { "CardMoveAudio", "BeepAudio", "BellAudio", "WinAudio", "ErrorAudio" })
			Obj(clip, typeof(AudioSource)).transform.SetParent(sound.transform);
		Template("dialogForgot", typeof(ForgotView));
		CreateForm(Template("dialogCreateTable", typeof(CreateTableView)).GetComponent<CreateTableView>());
		// The carousels are the game screens DashboardView shows when cash or fun play is chosen.
		Carousel("CashCarousel", "CASH_POINTS", "CASH_201", "CASH_101", "CASH_BESTOFX", "CASH_GUN").transform.SetParent(Template("cashGame").transform);
		Carousel("FunCarousel", "FUN_POINTS", "FUN_201", "FUN_101", "FUN_BESTOFX", "FUN_GUN").transform.SetParent(Template("funGame").transform);
		Obj("InPlayChips", typeof(InPlayChipsView));
		SaveBetSplit(Obj("DialogController", typeof(DialogController)).GetComponent<DialogController>());
		Obj("DialogOuterController", typeof(DialogOuterController));
		GameWindowsController windows = camera.GetComponent<GameWindowsController>();
		windows.gameWindowPref = GameWindow();
		// The lobby's tab: its label (child 0) names what it opens; child 1 is the label it colours.
		windows.lobbyButton = Engine.Placeholder("LobbyTab");
		windows.lobbyButton.transform.Find("Text").GetComponent<Text>().text = "LOBBY";
		windows.lobbyButton.transform.Find("Label");
		windows.gameTableDetailWindowPref = Template("TableDetailWindow", typeof(TournaTableDetailView));
		// The canvas is laid out for 1024x768 and fitted to the screen; on it the user's round picture and a list view.
		GameObject canvas = Obj("Canvas", typeof(IScaler));
		canvas.GetComponent<IScaler>().m_ReferenceResolution = new Vector2(1024, 768);
		GameObject picture = Obj("userPictureImg", typeof(Image), typeof(ImageUtil));
		picture.GetComponent<ImageUtil>().circle = true;
		picture.transform.SetParent(canvas.transform);
		camera.GetComponent<DashboardView>().userPictureImg = picture.GetComponent<Image>();
		GameObject list = Obj("ListPanel", typeof(ListViewImpl));
		list.transform.SetParent(canvas.transform);
		list.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
		// The login dialog: Enter presses its Login button, Tab goes from its name field to its password field.
		GameObject login = Engine.Placeholder("dialogLogin");
		login.AddComponent<RootSubmitHandler>();
		camera.GetComponent<DashboardView>().dialogLogin = login;
		LoginRegistrationView loginView = camera.GetComponent<LoginRegistrationView>();
		loginView.nickNameLogin = Part(login, "nickNameLogin", typeof(InputField)).GetComponent<InputField>();
		loginView.passwordLogin = Part(login, "passwordLogin", typeof(InputField)).GetComponent<InputField>();
		Part(login, "Login", typeof(SubmitButton)).GetComponent<SubmitButton>().onClick.AddListener(loginView.login);
		Obj("EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(TabSelect));
		Obj("Browser", typeof(Browser));
		Obj("ResultManagement", typeof(ResultManagement));
	}

	/// <summary>The private table form: its rows light up as they are chosen, and its start delays are one toggle group.</summary>
	static void CreateForm(CreateTableView form)
	{
		form.gameTypeRowConatiner = Part(form.gameObject, "gameTypeRowConatiner", typeof(ListGroup));
		form.betRowConatiner = Part(form.gameObject, "betRowConatiner", typeof(ListGroup));
		form.gameOptionRowConatiner = Part(form.gameObject, "gameOptionRowConatiner", typeof(ListGroup));
		foreach (GameObject rows in new[] { form.gameTypeRowConatiner, form.betRowConatiner, form.gameOptionRowConatiner })
		{
			rows.GetComponent<ListGroup>().normalColor = Color.white;
			rows.GetComponent<ListGroup>().selectedColor = new Color(0, 1, 0);
		}
		form.delayTimeGameToggle = Part(form.gameObject, "delayTimeGameToggle", typeof(BetterToggleGroup));
		foreach (string delay in new[] { "15m", "30m", "45m", "60m", "custom" })
		{
			Toggle toggle = Part(form.delayTimeGameToggle, delay, typeof(Toggle)).GetComponent<Toggle>();
			toggle.group = form.delayTimeGameToggle.GetComponent<BetterToggleGroup>();
			toggle.isOn = delay == "15m";
		}
	}

	/// <summary>A carousel of game-type cards, each keyed as LobbyContoller.onClickGetList knows them.</summary>
	static GameObject Carousel(string name, params string[] keys)
	{
		GameObject carousel = Obj(name, typeof(ListPositionCtrl), typeof(CheckPositions));
		foreach (string key in keys)
		{
			GameObject card = Engine.Placeholder(key);
			card.transform.SetParent(carousel.transform);
			card.AddComponent<ListBox>();
			card.AddComponent<GameTypeAttributes>().name = key;
			card.GetComponent<Button>().interactable = false;
		}
		return carousel;
	}

	/// <summary>The table window template: its scripts and the six seats they share.</summary>
	static GameObject GameWindow()
	{
		GameObject window = Template("gamePlay", typeof(GameBoardController), typeof(GameBoardView), typeof(CutForSeatView),
			typeof(DialogBottomChats), typeof(DialogsGamePlay), typeof(DialogTopHow));
		GameObject[] seats = new GameObject[6];
		for (int i = 0; i < seats.Length; i++)
		{
			seats[i] = Engine.Placeholder("Seat" + i);
			seats[i].transform.SetParent(window.transform);
			seats[i].AddComponent<GameUserView>();
		}
		GameBoardView view = window.GetComponent<GameBoardView>();
		window.GetComponent<GameBoardController>().playerSeat = seats;
		// The cut for seat shows each player's card on a spot at his seat.
		GameObject[] cutCards = new GameObject[seats.Length];
		for (int i = 0; i < seats.Length; i++)
		{
			cutCards[i] = Engine.Placeholder("CutCard");
			cutCards[i].transform.SetParent(seats[i].transform);
		}
		window.GetComponent<CutForSeatView>().cardsDestination = cutCards;
		// The player's hand: a panel of card groups whose first group (the template) is where seat 0's cards land.
		GameObject hand = Engine.Placeholder("userCards");
		hand.transform.SetParent(window.transform);
		view.unvisibleDestination = Engine.Placeholder("unvisibleDestination");
		view.unvisibleDestination.transform.SetParent(hand.transform);
		view.unvisibleDestination.AddComponent<DragOrderContainer>();
		view.destinations = (GameObject[])seats.Clone();
		view.destinations[0] = view.unvisibleDestination;
		view.currentUserSeat = seats[0];
		// The open discard pile and the finish slot take a dragged card.
		view.leftCardOpen = Engine.Placeholder("leftCardOpen");
		view.leftCardOpen.AddComponent<DragDiscardContainer>().view = view;
		view.finishCard = Engine.Placeholder("finishCard");
		view.finishCard.AddComponent<DragFinishContainer>().view = view;
		// The window's views are parts of it that start with it; the declare hangers sit right under the
		// window, where CardShowView looks for the board.
		GameBoardController controller = window.GetComponent<GameBoardController>();
		controller.settingViewGameObject = Part(window, "settingViewGameObject", typeof(SettingView));
		// The settings panel: a group a setting, each with its "On" and "Off" toggles, "On" chosen as the scene has it.
		SettingView settings = controller.settingView = controller.settingViewGameObject.GetComponent<SettingView>();
		settings.soundToggle = OnOff(controller.settingViewGameObject, "soundGroup");
		settings.discardToggle = OnOff(controller.settingViewGameObject, "discardGroup");
		settings.autoRebuyToggle = OnOff(controller.settingViewGameObject, "autoRebuyGroup");
		window.GetComponent<DialogTopHow>().dialogSetting = controller.settingViewGameObject;
		controller.gameInfo = Part(window, "gameInfo", typeof(GameInfoView));
		controller.tournaDetailDialogView = Part(window, "tournaDetailDialogView", typeof(TournaDetailDialog));
		view.meldGroupButtons = Part(window, "meldGroupButtons", typeof(MeldGroupView));
		view.addGroupButtons = Part(window, "addGroupButtons", typeof(AddGroupView));
		view.showCardsContainer = Part(window, "showCardsContainer", typeof(CardShowView));
		view.showCardsContainer.GetComponent<CardShowView>().superContainer = hand;
		view.optionViewObject = Part(window, "optionViewObject", typeof(OptionView));
		// The table options: drop and go, don't deal next game and none in one group (none chosen), auto drop beside it.
		OptionView options = view.optionViewObject.GetComponent<OptionView>();
		options.dropGameToggle = Part(view.optionViewObject, "dropGameToggle", typeof(BetterToggleGroup));
		options.dropNGo = Choice(options.dropGameToggle, "DropNGo").gameObject;
		options.doNotDeal = Choice(options.dropGameToggle, "NotDealNextGame");
		options.none = Choice(options.dropGameToggle, "None");
		options.none.isOn = true;
		view.footerViewObject = Part(window, "footerViewObject", typeof(FooterView));
		// The table's dialogs whose scripts the player reaches before any code asks for them, hidden until
		// opened, and the sound buttons.
		DialogBottomChats chats = window.GetComponent<DialogBottomChats>();
		chats.dialogChat = Part(window, "dialogChat", typeof(DialogChatMessage));
		chats.dialogTableMessage = Part(window, "dialogTableMessage", typeof(DialogTableMessage));
		window.GetComponent<DialogsGamePlay>().dialogReportProblem = Part(window, "dialogReportProblem", typeof(ReportProblemView));
		chats.dialogChat.SetActive(false);
		chats.dialogTableMessage.SetActive(false);
		window.GetComponent<DialogsGamePlay>().dialogReportProblem.SetActive(false);
		// The sound buttons: the one shown mutes, the other (hidden) turns the sounds back on.
		GameObject sounds = Part(window, "soundToggle", typeof(ToggleSounds));
		foreach (string button in new[] { "SoundOn", "SoundOff" })
		{
			GameObject b = Engine.Placeholder(button);
			b.transform.SetParent(sounds.transform);
			sounds.GetComponent<ToggleSounds>().toggles.Add(b);
		}
		sounds.GetComponent<ToggleSounds>().toggles[1].SetActive(false);
		// The left panel: its discards viewer with a tab a seat, the last hand and the history, each a tab's panel.
		GameObject left = Part(window, "LeftPannel", typeof(LeftPannelController));
		controller.LeftPannel = left.transform;
		LeftPannelController panel = left.GetComponent<LeftPannelController>();
		panel._discards = Part(left, "_discards", typeof(DialogDiscard));
		GameObject[] tabs = new GameObject[seats.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i] = Engine.Placeholder("Tab" + (i + 1));
			tabs[i].transform.SetParent(panel._discards.transform);
		}
		panel._discards.GetComponent<DialogDiscard>().tabs = tabs;
		DialogsGamePlay dialogs = window.GetComponent<DialogsGamePlay>();
		panel._lastHand = dialogs.dialogLastHand = Part(left, "_lastHand", typeof(DialogResultView));
		panel._history = dialogs.dialogHistory = Part(left, "_history", typeof(DialogHistoryView));
		// The panel is closed: opening it shows the discards tab.
		panel._discards.SetActive(false);
		panel._lastHand.SetActive(false);
		panel._history.SetActive(false);
		return window;
	}

	/// <summary>The save bet/split dialog: its option toggles named as tableChange looks them up, "SaveBet" chosen.</summary>
	static void SaveBetSplit(DialogController dialogs)
	{
		GameObject dialog = Engine.Placeholder("dialogSaveBetSplit");
		SaveBetSplitView view = dialog.AddComponent<SaveBetSplitView>();
		view.optionButtons = Part(dialog, "optionButtons", typeof(BetterToggleGroup));
		view.optionsButtonGroup = view.optionButtons.GetComponent<BetterToggleGroup>();
		Choice(view.optionButtons, "SaveBet").isOn = true;
		Choice(view.optionButtons, "Split");
		Choice(view.optionButtons, "OkForAnyThing");
		dialog.SetActive(false);
		dialogs.dialogSaveBetSplit = dialog;
	}

	/// <summary>A toggle group of the settings panel with its "On" and "Off" toggles, "On" chosen.</summary>
	static GameObject OnOff(GameObject panel, string name)
	{
		GameObject group = Part(panel, name, typeof(BetterToggleGroup));
		Choice(group, "On").isOn = true;
		Choice(group, "Off");
		return group;
	}

	/// <summary>A toggle of a group, named as the scripts look it up.</summary>
	static Toggle Choice(GameObject group, string name)
	{
		GameObject choice = Engine.Placeholder(name);
		choice.transform.SetParent(group.transform);
		Toggle toggle = choice.GetComponent<Toggle>();
		toggle.group = group.GetComponent<BetterToggleGroup>();
		return toggle;
	}

	/// <summary>A part of a window or dialog.</summary>
	static GameObject Part(GameObject window, string name, Type script)
	{
		GameObject part = Engine.Placeholder(name);
		part.transform.SetParent(window.transform);
		part.AddComponent(script);
		return part;
	}

	static void Game()
	{
		Obj("Game", typeof(GameController), typeof(OfflineGameController), typeof(Basics), typeof(Sequences));
	}
}
