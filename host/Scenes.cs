// The host's part: the scenes of the build list, with the scripts each scene holds, as the Unity editor would have
// saved them. Scene content that no script names is left to the engine stand-in's placeholders; only what the code
// cannot find by itself is set here (the shared "MainCamera" object, the window templates, the sound children).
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
		Carousel("CashCarousel", "CASH_POINTS", "CASH_201", "CASH_101", "CASH_BESTOFX", "CASH_GUN");
		Carousel("FunCarousel", "FUN_POINTS", "FUN_201", "FUN_101", "FUN_BESTOFX", "FUN_GUN").SetActive(false);
		Obj("InPlayChips", typeof(InPlayChipsView));
		Obj("DialogController", typeof(DialogController));
		Obj("DialogOuterController", typeof(DialogOuterController));
		GameWindowsController windows = camera.GetComponent<GameWindowsController>();
		windows.gameWindowPref = GameWindow();
		windows.gameTableDetailWindowPref = Template("TableDetailWindow", typeof(TournaTableDetailView));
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
			typeof(DialogBottomChats), typeof(DialogsGamePlay));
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
		// The declare hangers sit right under the window, where CardShowView looks for the board.
		GameObject show = Engine.Placeholder("showCardsContainer");
		show.transform.SetParent(window.transform);
		view.showCardsContainer = show;
		show.AddComponent<CardShowView>().superContainer = hand;
		return window;
	}

	static void Game()
	{
		Obj("Game", typeof(GameController), typeof(OfflineGameController), typeof(Basics), typeof(Sequences));
	}
}
