/*
 * Keeps one window per table on a shared canvas, each paired with a tab button cloned from the
 * lobby button, and switches between them so only one window is visible at a time. Windows sit in
 * a static map keyed by window id, and each tab's child named "Text" holds that same id, which is
 * how a tab click finds its window again. The static entry points use the instance stored in
 * Start, so Start must run before any window is opened; OnDestroy resets the static state. Game
 * windows and tournament table detail windows share the map and the tab bar, the latter keyed with
 * a "Trny" prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using UnityEngine.UI;

public class GameWindowsController : MonoBehaviour
{
	public GameObject superParentCanvas;
	public GameObject gameWindowPref;
	public GameObject gameTableDetailWindowPref;
	public GameObject tabButtonParent;
	public GameObject lobbyButton;
	public Sprite selecetedImage;
	public Sprite unSelecetedImage;
	private static Dictionary<string, GameObject> gameWindowsMap = new Dictionary<string, GameObject>();
	private static GameObject activeGameWindow = null;
	/// <summary>
	/// Id of the visible window, or null when none is shown; hideAllGameWindow clears it, so
	/// openers set it only after hiding.
	/// </summary>
	public static String activeGameWindowId = null;
	private static GameWindowsController gameWindowsController;
	private GameEventsFilter gameEventsFilter;


	// Use this for initialization

	void Start()
	{
		// Stored so the static methods can reach the prefabs, canvas and tab parent.
		gameWindowsController = this;
		gameEventsFilter = new GameEventsFilter(this);
		lobbyButton.GetComponent<Button>().onClick.AddListener(delegate () { 
			tabButtonClick(lobbyButton); });
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void OnDestroy()
	{
		if (gameEventsFilter != null)
		{
			gameEventsFilter.removeGameEventsFilter();
		}
		// Static fields outlive this component, so they are cleared here and a later controller
		// starts with no windows and no active id.
		gameWindowsMap = new Dictionary<string, GameObject>();
		activeGameWindow = null;
		activeGameWindowId = null;
	}

	public static void openGameWindow(String gameWindowId,GameRecord gr,Sfs2X.Entities.Data.ISFSObject obj = null)
	{
		if (gameWindowId == null)
			gameWindowId = "RoomName";
		Debug.Log("OpenGameWindow Called RoomName="+gameWindowId+" gr="+gr);
		// Reopening the visible window does nothing; this also ends the nested call made through
		// tabButtonClick further down.
		if (gameWindowId == activeGameWindowId)
		{
			return;
		}
		hideAllGameWindow();
		activeGameWindowId = gameWindowId;
		if (gameWindowsMap.ContainsKey(gameWindowId))
		{
			gameWindowsMap.TryGetValue(gameWindowId,out activeGameWindow);
			activeGameWindow.SetActive(true);
			Debug.Log("OpenGameWindow From Exits=RoomId="+gameWindowId);
		}
		else
		{
			Debug.Log("new Game OpenGameWindow as New RoomId=" + gameWindowId);
			// A new window is built from the prefab under the canvas, with zero offsets so its
			// edges sit on its anchors.
			activeGameWindow = GameObject.Instantiate(gameWindowsController.gameWindowPref, new Vector3(0,0,0), gameWindowsController.superParentCanvas.transform.rotation) as GameObject;
			activeGameWindow.transform.SetParent(gameWindowsController.superParentCanvas.transform);   
			RectTransform rt=activeGameWindow.GetComponent<RectTransform>();
			rt.localPosition = new Vector3(0,0,0);
			rt.offsetMin = new Vector3(0,0,0);
			rt.offsetMax = new Vector3(0,0,0);
			activeGameWindow.SetActive(true);
			activeGameWindow.transform.localScale = new Vector3(1, 1, 1);
			gameWindowsMap.Add(gameWindowId, activeGameWindow);
			// Inserting at the tab bar's index moves the tab bar one place later, so the tab bar
			// is drawn over the window.
			activeGameWindow.transform.SetSiblingIndex(gameWindowsController.tabButtonParent.transform.GetSiblingIndex());
			GameBoardController gameBoardController = activeGameWindow.GetComponent<GameBoardController>();
			gameBoardController.setGameRecord(gr);
			// For a tournament the window id is the tournament id, so the board gets the record's
			// room name; otherwise the window id itself is the room id.
			if (gr.tournaId == gameWindowId)
			{
				gameBoardController.setRoomId(gr.roomName);
			}
			else
			{
				gameBoardController.setRoomId(gameWindowId);
			}
			gameBoardController.setAutoBuy(DialogBuyIn.autoBuy);
			Debug.Log("AutoBuy@@@=" + DialogBuyIn.autoBuy);
			GameObject cloneButton=GameObject.Instantiate(gameWindowsController.lobbyButton, gameWindowsController.tabButtonParent.transform.position,gameWindowsController.tabButtonParent.transform.rotation) as GameObject;
			cloneButton.transform.SetParent(gameWindowsController.tabButtonParent.transform);
			// The tab shows the window id in its "Text" child and is also named by it, which is
			// how setGameId and leaveTable find it.
			GameUtil.findChildGameObject(cloneButton, "Text").GetComponent<Text>().text = string.Empty + gameWindowId;
			cloneButton.SetActive(true);
			cloneButton.transform.localScale = new Vector3(gameWindowsController.tabButtonParent.transform.localScale.x, 1, gameWindowsController.tabButtonParent.transform.localScale.y);
			cloneButton.name = gameWindowId;
			cloneButton.GetComponent<Button>().onClick.AddListener(delegate () {
				gameWindowsController.tabButtonClick(cloneButton);
			});
			setGameId(gameWindowId, gameWindowId);
			// Selecting the new tab calls openGameWindow(gameWindowId, null) again; since
			// activeGameWindowId already equals the id, that call returns at once and the null
			// record is never used.
			gameWindowsController.tabButtonClick(cloneButton);
			Debug.Log("OpenGameWindow as New RoomId=" + gameWindowId);
			if (obj != null)
			{
				gameBoardController.setSpectatorISFSObject(obj);
			}

		}	
	}

	public static void openTableDetailWindow(String gameWindowId, GameRecord gr,Sfs2X.Entities.Data.ISFSObject obj=null)
	{
        // Detail windows are keyed as "Trny" plus the given id, e.g. "42" gives the key and tab
        // label "Trny42" and a GameId text of "TL42", which keeps them apart from a game window
        // with id "42".
        string roomId = "Trny" + gameWindowId;
        if (roomId == activeGameWindowId)
		{
			return;
		}
		hideAllGameWindow();
		activeGameWindowId = roomId;
		if (gameWindowsMap.ContainsKey(roomId))
		{
			gameWindowsMap.TryGetValue(roomId, out activeGameWindow);
			activeGameWindow.SetActive(true);
		}
		else
		{
			activeGameWindow = GameObject.Instantiate(gameWindowsController.gameTableDetailWindowPref, new Vector3(0, 0, 0), gameWindowsController.superParentCanvas.transform.rotation) as GameObject;
			activeGameWindow.transform.SetParent(gameWindowsController.superParentCanvas.transform);   
			RectTransform rt = activeGameWindow.GetComponent<RectTransform>();
			rt.localPosition = new Vector3(0, 0, 0);
			rt.offsetMin = new Vector3(0, 0, 0);
			rt.offsetMax = new Vector3(0, 0, 0);
			activeGameWindow.SetActive(true);
			activeGameWindow.transform.localScale = new Vector3(1, 1, 1);
			gameWindowsMap.Add(roomId, activeGameWindow);
			activeGameWindow.transform.SetSiblingIndex(gameWindowsController.tabButtonParent.transform.GetSiblingIndex());
			TournaTableDetailView tournaTableDetailController = activeGameWindow.GetComponent<TournaTableDetailView>();
			tournaTableDetailController.setGameRecord(gr);
			GameObject cloneButton = GameObject.Instantiate(gameWindowsController.lobbyButton, gameWindowsController.tabButtonParent.transform.position, gameWindowsController.tabButtonParent.transform.rotation) as GameObject;
			cloneButton.transform.SetParent(gameWindowsController.tabButtonParent.transform);
			GameUtil.findChildGameObject(cloneButton, "Text").GetComponent<Text>().text = string.Empty + roomId;
			cloneButton.SetActive(true);
			cloneButton.transform.localScale = new Vector3(gameWindowsController.tabButtonParent.transform.localScale.x, 1, gameWindowsController.tabButtonParent.transform.localScale.y);
			cloneButton.name = roomId;
			cloneButton.GetComponent<Button>().onClick.AddListener(delegate () {
				gameWindowsController.tabButtonClick(cloneButton);
			});
            // As in openGameWindow, this click re-enters openGameWindow with roomId, which matches
            // the active id and returns.
            gameWindowsController.tabButtonClick(cloneButton);
            setGameId(roomId, "TL"+gameWindowId);
			// Counts open boards; leaveTable and leaveTables decrement it.
			ApplicationModel.gameBoards++;
		}
	}

	private static void hideAllGameWindow()
	{
		foreach (KeyValuePair<String, GameObject> entry in gameWindowsMap)
		{
			entry.Value.SetActive(false);
		}
		// Leaves no window active; callers that open a window set the id afterwards.
		activeGameWindowId = null;
		activeGameWindow = null;
	}

	public static void leaveTable()
	{
		leaveTable(GameWindowsController.activeGameWindowId);
	}

	public static void leaveTableAll()
	{
		gameWindowsController.leaveTables();
	}

	//do not call from outside
	void leaveTables()
	{
		// GameObject.Destroy takes effect after the current frame, so childCount and child order
		// stay fixed while the loop visits each tab, reading its window id from the tab's first
		// child.
		for (int i = 0; i < tabButtonParent.transform.childCount;i++ )
		{
			string winid = tabButtonParent.transform.GetChild(i).GetChild(0).GetComponent<Text>().text;
			GameObject gw = gameWindowsController.getGameWindow(winid);
			gameWindowsMap.Remove(winid);
			GameObject.Destroy(gw);
			ApplicationModel.gameBoards--;
			GameObject obj = GameUtil.findGameObject(gameWindowsController.tabButtonParent, winid);
			Debug.Log("Hey==" + obj);
			GameObject.Destroy(obj);
			activeGameWindowId = null;
			activeGameWindow = null;
			hideAllGameWindow();
		}
	}

	public static void leaveTable(String windowId)
	{
		// Removes the window from the map, destroys it and its tab (found by name, which equals
		// the id), and ends with no window shown; an unknown id yields null from getGameWindow.
		GameObject gw=gameWindowsController.getGameWindow(windowId);
		gameWindowsMap.Remove(windowId);
		GameObject.Destroy(gw);
		ApplicationModel.gameBoards--;
		GameObject obj = GameUtil.findGameObject(gameWindowsController.tabButtonParent, windowId);
		Debug.Log("Hey==" + obj);
		GameObject.Destroy(obj);
		activeGameWindowId = null;
		activeGameWindow = null;
		hideAllGameWindow();
	}

	void tabButtonClick(GameObject button)
	{
		// Each tab is reset to the unselected sprite with white text in its second child, then the
		// clicked tab gets the selected sprite and red text.
		for (int i = 0; i < tabButtonParent.transform.childCount;i++ )
		{
			tabButtonParent.transform.GetChild(i).GetComponent<Image>().sprite = unSelecetedImage;
			Text text = tabButtonParent.transform.GetChild(i).GetChild(1).GetComponent<Text>();
			text.color = new Color(1,1,1,1);
		}
		Image image = button.GetComponent<Image>();
		image.sprite = selecetedImage;
		Text t = button.transform.GetChild(1).GetComponent<Text>();
		t.color = new Color(1, 0,0, 1);
		String winid = GameUtil.findChildGameObject(button,"Text").GetComponent<Text>().text;
		// A tab whose id text is "LOBBY" hides every window instead of opening one.
		if (winid.Equals("LOBBY"))
		{
			hideAllGameWindow();

		}
		else
		{
			openGameWindow(winid,null);
		}
	}

	public GameObject getGameWindow(String roomid)
	{
		GameObject gw=null;
		// Returns null when no window has this id.
		gameWindowsMap.TryGetValue(roomid, out gw);
		return gw;
	}

	public static void setGameId(string roomid,string gameId)
	{
		// Looks up the tab named roomid and writes gameId into its "GameId" child, skipping the
		// write if that child is not found.
		GameObject go = GameUtil.findGameObject(gameWindowsController.tabButtonParent, roomid);
		GameObject gameIdControl = GameUtil.findGameObject(go, "GameId");
		if(gameIdControl!=null)
			gameIdControl.GetComponent<Text>().text = gameId;
	}

	
}
