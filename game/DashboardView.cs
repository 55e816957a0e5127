/*
 * Drives the lobby screen: it connects to the game server, reacts to server events, and lets the
 * user filter the table lists for cash, play-chip, tournament and private games. Start subscribes
 * to the static ServerManager events, shows a connecting message and calls connectToServer, which
 * keeps retrying once a second until it succeeds. Each tab or filter toggle updates private filter
 * fields and then redraws the matching list through TableView. Standard dialogs hang under
 * dialogParent, and each open method first hides all of them with hideDialogStanderd, so only one
 * standard dialog is shown at a time. DashboardController handles login state, URLs and user data,
 * and gets this view through setView.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using Sfs2X.Entities;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class DashboardView : MonoBehaviour
{
    public	DashboardController controller;
	/// <summary>
	/// Fetched from the same GameObject in Start; every list redraw goes through it, so the
	/// component must sit next to this one.
	/// </summary>
	TableView tableView;

	public Image signalOn;
	public GameObject signalOff;

	public GameObject loggedIn;
	public GameObject guest;

	public GameObject login;
	public GameObject logoutView;

    public GameObject dialogAccountOptions;
    public GameObject dialogMoreOptions;

    public GameObject outSideOfDialog;

    public GameObject dialogParent;

	public GameObject dialogLogin;
	public GameObject dialogSignUp;
	public GameObject dialogForgot;

	public GameObject dialogMessage;//yes/no

	public GameObject dialogSimpleMessage;

	public GameObject dialogInput;//inputbox

	public GameObject dialogPasswordChange;
	public GameObject dialogReferNEarn;
	public GameObject dialogBuyIn;
	public GameObject dialogCreateTable;
	public GameObject dialogInvitePlayers;

	/// <summary>
	/// The two tab sprites are copied in Start from the payForCash and tournaments buttons, so in
	/// the scene payForCash must begin with the highlighted sprite and tournaments with the plain
	/// one.
	/// </summary>
	Sprite selected;

	Sprite unselected;

	public Button payForCash;
	public Button tournaments;
	public Button payForFun;
    public Button privateTable;

    public GameObject payForCashWindow;
    public GameObject tournamentsWindow;
    public GameObject payForFunWindow;
    public GameObject privateWindow;
    public GameObject typeOfGamesWindow;
    public GameObject cashGame;
    public GameObject funGame;
    public GameObject tournamentGame;
    public GameObject privateTableGame;


	/// <summary>
	/// Game type filter for the play-chip list; set to PRJ, 201, BT, 101 or GUN by the tabs, or to
	/// BT2 or BT3 by the best-of toggles.
	/// </summary>
	private string selectedGameType="PRJ";
    public Button scoreGame;
	public Button pool201;
	public Button dealGame;
	public Button pool101;
	public Button gunShot;

	/// <summary>
	/// Game type filter for the cash list, with the same values as selectedGameType but kept apart
	/// so the two lists keep their own selection.
	/// </summary>
	private string selectedGameTypeCash="PRJ";

	public Button cash;
	public Button freeEntry;
	public Button gifts;
	public Button damaka;
	public Button fstrummyPoints;

	/// <summary>
	/// Tournament category filter: cash, free, gift, damaka or 1strummy.
	/// </summary>
	private string selectedGameTypeTourna="cash";


	public Button fPointsRummy;
	public Button fPool201;
	public Button fBestOfx;
	public Button fPool101;
	public Button fGunShot;

	public Button pPointsRummy;
	public Button pPool201;
	public Button pBestOfx;
	public Button pPool101;
	public Button pGunShot;

	/// <summary>
	/// Holds the GameRecords from the last private table list event, so the created and invited
	/// toggles can redraw without asking the server again.
	/// </summary>
	ArrayList tableList=new ArrayList();

	/// <summary>
	/// Prefix for the retry message shown while connecting; connectionLostEvent replaces it with a
	/// disconnected notice.
	/// </summary>
	string connection_Message="Connecting to server. \n";

	public Text txtDateTime;

	public Image adImage;

	public GameObject listItemPlayMinContainer;
	public GameObject listItemPlayContainer;
	public GameObject listItemTournamentContainer;

	public GameObject listItemPlayMinPrefab;
	public GameObject listItemPlayPrefab;
	public GameObject listItemTournamentPrefab;
	public Text userType;
	public Text userName;
	public Text realChips;
	public Text playChips;
	public Text bonusChips;
	public GameObject userPointsSlider;
	public Image userPictureImg;

	public GameObject fBestFilter;
	public GameObject fPlayerFilter;

	public GameObject cashBestFilter;
	public GameObject cashPlayerFilter;

	public GameObject row3_MinFun;
	public GameObject row3_MinFunCash;
	public GameObject leftMenu;


	/// <summary>
	/// Player count filter for play-chip tables: "2" or "6" when exactly one of the two toggles is
	/// on, null when both or neither are on. The tournament redraws also pass this field.
	/// </summary>
	private string selectedMaxPlayer;

	private string maxPlayer2;
	private string maxPlayer6;
	private string bestOf2;
	private string bestOf3;
	private bool viewAll;

	/// <summary>
	/// Sum of the low, medium and high bet toggles, weighted 1, 3 and 5. Each subset gives a
	/// different total (0, 1, 3, 4, 5, 6, 8, 9), so the sum alone tells which toggles are on.
	/// </summary>
	private int betFilterValue=0;


	private string selectedMaxPlayerCash;

	private string maxPlayer2Cash;
	private string maxPlayer6Cash;
	private string bestOf2Cash;
	private string bestOf3Cash;
	private bool viewAllCash=false;

	private int betFilterValueCash=0;


	private bool viewAllTourna=false;

	private int entryFilterValue=0;

	/// <summary>
	/// Bit-style sum of the private filters: created adds 1, invited adds 2, so 0 means neither, 1
	/// created, 2 invited and 3 both.
	/// </summary>
	private int selectedPrivateType=0;


	[Header("User Profile Details")]
	public Image _UserImg;
	public Text _UserName;
	public Text _UserCoins;
	public Text _HighestGainedChips;
	public Text _lastPlayed;
	public Text _TotalGamesPlayed;
	public Text _Level;

	/// <summary>
	/// Static, so the input dialog's Close button found once is reused on later calls.
	/// </summary>
	private static GameObject closeButton=null;
	private static GameObject loadinImage;

	private static UnityAction dl;



	/// <summary>
	/// The selected and unselected sprites are copied before any tab method runs. The connecting
	/// dialog opened here stays up until the success callback in connectToServer hides it.
	/// </summary>
	void Start()
	{
		selectedGameType="PRJ";
		controller=GetComponent<DashboardController> ();
		tableView=GetComponent<TableView> ();
		unselected=tournaments.GetComponent<Image> ().sprite;
		selected=payForCash.GetComponent<Image> ().sprite;
		controller.updateTime (updateDateTime);
		openSimpleMessageDialog (connection_Message);
		connectToServer ();
		
		// The events are reached through the ServerManager type, so they outlive this view;
		// OnDestroy removes the same handlers so that no event reaches a destroyed view.
		ServerManager.PrivateTableListEventer+= privateTableListEvent;
		ServerManager.BannerEventer+= bannerEvent;
		ServerManager.LegValueEventer += legValueEvent;
		ServerManager.ConnectionLostEventer+=connectionLostEvent;
		Application.runInBackground = true;
        
        controller.setView(this);
    }
	void OnDestroy() {
		ServerManager.PrivateTableListEventer-= privateTableListEvent;
		ServerManager.BannerEventer-= bannerEvent;
		ServerManager.LegValueEventer-= legValueEvent;
		ServerManager.ConnectionLostEventer-=connectionLostEvent;
	}

	/// <summary>
	/// Clears the user and login flag before showing the disconnect dialog, then starts the same
	/// connect-and-retry loop used at start-up.
	/// </summary>
	public void connectionLostEvent()
	{
        controller.setUser(null);
        controller.setLogin(false);

        DialogController.showDisconnectDialog( delegate {
            DialogDisconnectView.hide();
        }, "Ooops. You have been disconnected. Your game has been set to auto play. Click on Join Back when you are back online.");
        
		connection_Message="You have disconnected from server.";
		Debug.Log("You have disconnected from server.");
		connectToServer ();
	}

	/// <summary>
	/// Maps lag to one of four signal sprites, from 1 at the highest lag to 4 at the lowest. With a
	/// maximum of 300, segment is 100: lag 300 or more gives 1, 200 to 299 gives 2, 100 to 199
	/// gives 3, and below 100 gives 4. Integer division drops any remainder from the maximum.
	/// </summary>
	public void legValueEvent(int lagValue)
	{
        int segment=Constants.Application.MAX_LAG_VALUE/3;
		if(lagValue>=Constants.Application.MAX_LAG_VALUE)
		{
			updateSignal (1);
		} else if (lagValue>=segment*2) {
			updateSignal (2);
		} else if (lagValue>=segment) {
			updateSignal(3);
		}else {
			updateSignal(4);
		}
	}


	/// <summary>
	/// The coroutine runs on the Animations singleton rather than on this component, so its
	/// lifetime follows that object.
	/// </summary>
	public void bannerEvent(ISFSObject param)
	{
		Animations.Instance.StartCoroutine (loadAd(param));
	}

	/// <summary>
	/// Does nothing when the payload has no BANNER_IMAGE. The click link is stored in the static
	/// adLinkUrl before the download starts, so it is set even when the download fails.
	/// </summary>
	public IEnumerator loadAd(ISFSObject param)
	{
		if(param.GetUtfString ("BANNER_IMAGE")!=null)
		{
		UnityWebRequest www = UnityWebRequest.Get(param.GetUtfString ("BANNER_IMAGE"));
			if(param.GetUtfString ("BANNER_LINK")!=null)
			{
				DashboardController.adLinkUrl = param.GetUtfString ("BANNER_LINK");
			}
		// A small placeholder texture; LoadImage replaces its size and contents with the
		// downloaded image.
		Texture2D tex = new Texture2D(4,4, TextureFormat.DXT1, false);

			yield return  www.Send();
			if(www.isNetworkError) {
				Debug.Log("Error Downloading="+www.error);
			}
			else {
				// display the loaded image
				byte[] results = www.downloadHandler.data;
				tex.LoadImage(results);

				Rect rec = new Rect(0, 0, tex.width, tex.height);
				// Pivot is the image centre and 10 pixels make one world unit.
				adImage.GetComponent<Image>().sprite=Sprite.Create(tex, rec, new Vector2(0.5f, 0.5f),10);
			}	
		www.Dispose();
		}
	}

	public void adOpen()
	{
		controller.adOpen ();
	}

	/// <summary>
	/// Loads the sprite named by the number from the signal folder under Resources; it does nothing
	/// when signalOn is not assigned.
	/// </summary>
	public void updateSignal(int no)
	{
		if (signalOn != null) {
			Sprite sprite = Resources.Load("signal/"+no, typeof(Sprite)) as Sprite;
			signalOn.sprite = sprite;
		}
	}

	/// <summary>
	/// Rebuilds tableList from the server payload and redraws it with the current created or
	/// invited filter. A null payload leaves an empty array, so the list is cleared and drawn
	/// empty.
	/// </summary>
	public void privateTableListEvent(ISFSObject param)
	{
		ISFSArray tableListArr=new SFSArray();
        if(param!=null)
        {
            tableListArr=param.GetSFSArray ("PRIVATE_TABLE_LIST");
        }
		tableList.Clear ();
		for(int i=0;i<tableListArr.Size();i++)
		{
			ISFSObject sfsObject=tableListArr.GetSFSObject (i);

			GameRecord gr=new GameRecord ();
			gr.gameId=sfsObject.GetUtfString ("GAME_ID");
			gr.minPlayer=sfsObject.GetUtfString ("MIN_PLAYERS");
			gr.totalPlayer=sfsObject.GetUtfString ("TOTAL_PLAYER_COUNT");
			gr.gameSubType=sfsObject.GetUtfString ("GAME_SUB_TYPE");
			gr.roomName=sfsObject.GetUtfString ("ROOM_NAME");
			gr.minBuyin=sfsObject.GetUtfString ("MIN_BUY_IN");
			gr.gameType=sfsObject.GetUtfString ("GAME_TYPE");
			gr.winPrize=sfsObject.GetUtfString ("WIN_PRIZE");
			gr.createdByUser=sfsObject.GetUtfString ("USER_NAME");
			// The start time is the creation time plus the start delay, both parsed as long and
			// stored back as a string. long.Parse throws on a missing or non-numeric value, which
			// ends the handler before the list is redrawn.
			gr.gameStartTime=""+(long.Parse(sfsObject.GetUtfString ("CREATED_TIME"))+long.Parse(sfsObject.GetUtfString ("GAME_START_DELAY_TIME"))+"");
			gr.gameStartDelayTime=sfsObject.GetUtfString ("GAME_START_DELAY_TIME");
			gr.bet=sfsObject.GetUtfString ("BET");
			gr.maxPlayer=sfsObject.GetUtfString ("MAX_PLAYERS");
			gr.regTable=sfsObject.GetUtfString ("REG_TABLE");
			gr.status=sfsObject.GetUtfString ("GAME_STATUS");
            gr.tableStatus=sfsObject.GetUtfString("TABLE_STATUS");
			gr.maxBuyin=sfsObject.GetUtfString ("MAX_BUY_IN");

			tableList.Add (gr);
		}
		tableView.drawListForPrivate (tableList,selectedPrivateType);
	}

	/// <summary>
	/// On success the connecting dialog and menus are hidden, TableView is told the server is
	/// ready, and the connected signal icon replaces the offline one. On failure the message is
	/// shown again and another attempt starts a second later, so attempts continue until one
	/// succeeds.
	/// </summary>
	public void connectToServer()
	{
		ServerManager.Instance.ConnectToSfs( delegate(string message) {
                hideDialogs();
                hideDialogStanderd();
            Debug.Log("UserId="+PlayerPrefs.GetString(Constants.PrefsKey.USER_ID));
			tableView.onServerConnected();
            signalOff.SetActive(false);
            if(signalOn!=null) {
                signalOn.gameObject.SetActive(true);
            }
        }, delegate(string error) {
			Debug.Log(connection_Message+" ReConnecting to server...");
			hideDialogStanderd();
			openSimpleMessageDialog(connection_Message+" ReConnecting to server...");
			StartCoroutine(startServerAfterSecond());
		}); 
	}


	IEnumerator startServerAfterSecond()
	{
		yield return new WaitForSeconds (1);
		connectToServer ();  
	}

	/// <summary>
	/// Runs every frame and lets the controller call showLoginViews with the current login state.
	/// </summary>
	void Update()
	{
		controller.userLoginManage(showLoginViews);
	}

	/// <summary>
	/// Both enable and disable set runInBackground, so the app keeps running when it loses focus
	/// whichever way the view is toggled.
	/// </summary>
	public void OnEnable () {
		Application.runInBackground = true;
	}

	public void OnDisable () {
		Application.runInBackground = true;
	}

    public void showMoreOptions()
    {
        outSideOfDialog.SetActive(true);
        dialogMoreOptions.SetActive(true);
    }

    public void showAccountOptions()
    {
        outSideOfDialog.SetActive(true);
        dialogAccountOptions.SetActive(true);
    }

    /// <summary>
    /// dialogMoreOptions is checked for null because it may not be assigned in every layout.
    /// </summary>
    public void hideDialogs()
    {
        outSideOfDialog.SetActive(false);
        dialogAccountOptions.SetActive(false);
        if(dialogMoreOptions!=null)
        {
            dialogMoreOptions.SetActive(false);
        }
    }

	/// <summary>
	/// Each top tab follows the same order: clear all tab sprites, hide all tab windows, then
	/// highlight and show the chosen one.
	/// </summary>
	public void payForCashOpen()
	{
		makeAllTabRedGame ();
		deselectAllWindowGame ();
		payForCash.GetComponent<Image> ().sprite = selected;
		payForCashWindow.SetActive (true);
	}

	public void PlayCash()
	{
		typeOfGamesWindow.SetActive (false);
		cashGame.SetActive (true);
	}

	public void tournamentsOpen()
	{
		makeAllTabRedGame ();
		deselectAllWindowGame ();
		tournaments.GetComponent<Image> ().sprite = selected;
		tournamentsWindow.SetActive (true);
	}

	public void PlayTournament()
	{
		typeOfGamesWindow.SetActive (false);
		tournamentGame.SetActive (true);
	}

	public void payForFunOpen()
	{
		makeAllTabRedGame ();
		deselectAllWindowGame ();
		payForFun.GetComponent<Image> ().sprite = selected;
        payForFunWindow.SetActive (true);
	}
    public void Playfun()
    {
        typeOfGamesWindow.SetActive(false);
        funGame.SetActive(true);
    }

    /// <summary>
    /// The private table list is requested only when a user is logged in. The reply arrives through
    /// privateTableListEvent, which draws it.
    /// </summary>
    public void privateOpen()
	{
		makeAllTabRedGame ();
		deselectAllWindowGame ();
		privateTable.GetComponent<Image> ().sprite = selected;
		privateWindow.SetActive (true);
        if(controller.getUser()!=null)
        {
            ServerManager.Instance.getPrivateTableList();
        }
	}
    public void PlayPrivate()
    {
        typeOfGamesWindow.SetActive(false);
        privateTableGame.SetActive(true);
    }

    void makeAllTabRedGame()
	{
		payForCash.GetComponent<Image> ().sprite = unselected;
		tournaments.GetComponent<Image> ().sprite = unselected;
		payForFun.GetComponent<Image> ().sprite = unselected;
		privateTable.GetComponent<Image> ().sprite = unselected;
	}
	void deselectAllWindowGame()
	{
		
		payForCashWindow.SetActive (false);
		tournamentsWindow.SetActive (false);
        payForFunWindow.SetActive (false);
        privateWindow.SetActive (false);
	}

	/// <summary>
	/// Each cash game tab sets the game type, shows the extra row only for PRJ and GUN, and shows
	/// the best-of filter instead of the player filter only for BT. The list is then redrawn with
	/// the other cash filters as they are.
	/// </summary>
	public void scoreGameOpen()
	{
		makeAllTabRedPayForCash ();
		scoreGame.GetComponent<Image> ().sprite = selected;
		selectedGameTypeCash="PRJ";
		row3_MinFunCash.SetActive (true);
		cashPlayerFilter.SetActive (true);
		cashBestFilter.SetActive (false);
		// The bet sum is passed as a string, for example 4 when the low and medium toggles are on.
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void pool201Open()
	{
		makeAllTabRedPayForCash ();
		pool201.GetComponent<Image> ().sprite = selected;
		selectedGameTypeCash="201";
		row3_MinFunCash.SetActive (false);
		cashPlayerFilter.SetActive (true);
		cashBestFilter.SetActive (false);
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void dealGameOpen()
	{
		makeAllTabRedPayForCash ();
		dealGame.GetComponent<Image> ().sprite = selected;
		selectedGameTypeCash="BT";
		row3_MinFunCash.SetActive (false);
		cashPlayerFilter.SetActive (false);
		cashBestFilter.SetActive (true);
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void pool101Open()
	{
		makeAllTabRedPayForCash ();
		pool101.GetComponent<Image> ().sprite = selected;
		selectedGameTypeCash="101";
		row3_MinFunCash.SetActive (false);
		cashPlayerFilter.SetActive (true);
		cashBestFilter.SetActive (false);
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void gunShotOpen()
	{
		makeAllTabRedPayForCash ();
		gunShot.GetComponent<Image> ().sprite = selected;
		selectedGameTypeCash="GUN";
		row3_MinFunCash.SetActive (true);
		cashPlayerFilter.SetActive (true);
		cashBestFilter.SetActive (false);
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}

	void makeAllTabRedPayForCash()
	{
		scoreGame.GetComponent<Image> ().sprite = unselected;
		pool201.GetComponent<Image> ().sprite = unselected;
		dealGame.GetComponent<Image> ().sprite = unselected;
		pool101.GetComponent<Image> ().sprite = unselected;
		gunShot.GetComponent<Image> ().sprite = unselected;
	}

	/// <summary>
	/// Tournament tabs only change the category; the entry, player and view-all filters stay as
	/// set.
	/// </summary>
	public void cashOpen()
	{
		selectedGameTypeTourna="cash";
		makeAllTabRedTournament ();
		cash.GetComponent<Image> ().sprite = selected;
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}
	public void freeEntryOpen()
	{
		selectedGameTypeTourna="free";
		makeAllTabRedTournament ();
		freeEntry.GetComponent<Image> ().sprite = selected;
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}
	public void giftsOpen()
	{
		selectedGameTypeTourna="gift";
		makeAllTabRedTournament ();
		gifts.GetComponent<Image> ().sprite = selected;
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}
	public void damakaOpen()
	{
		selectedGameTypeTourna="damaka";
		makeAllTabRedTournament ();
		damaka.GetComponent<Image> ().sprite = selected;
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}
	public void fstrummyPointsOpen()
	{
		selectedGameTypeTourna="1strummy";
		makeAllTabRedTournament ();
		fstrummyPoints.GetComponent<Image> ().sprite = selected;
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}

	void makeAllTabRedTournament()
	{
		cash.GetComponent<Image> ().sprite = unselected;
		freeEntry.GetComponent<Image> ().sprite = unselected;
		gifts.GetComponent<Image> ().sprite = unselected;
		damaka.GetComponent<Image> ().sprite = unselected;
		fstrummyPoints.GetComponent<Image> ().sprite = unselected;
	}

	/// <summary>
	/// Same pattern as the cash tabs, but on the play-chip fields, so switching here leaves the
	/// cash filters unchanged.
	/// </summary>
	public void fPointsRummyOpen()
	{
		selectedGameType="PRJ";
		row3_MinFun.SetActive (true);
		fPlayerFilter.SetActive (true);
		fBestFilter.SetActive (false);		
		makeAllTabRedPayOfFun ();
		fPointsRummy.GetComponent<Image> ().sprite = selected;
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fPool201Open()
	{
		selectedGameType="201";
		row3_MinFun.SetActive (false);
		fPlayerFilter.SetActive (true);
		fBestFilter.SetActive (false);
		makeAllTabRedPayOfFun ();
		fPool201.GetComponent<Image> ().sprite = selected;
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fBestOfxOpen()
	{
		selectedGameType="BT";
		row3_MinFun.SetActive (false);
		fPlayerFilter.SetActive (false);
		fBestFilter.SetActive (true);
		makeAllTabRedPayOfFun ();
		fBestOfx.GetComponent<Image> ().sprite = selected;
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fPool101Open()
	{
		selectedGameType="101";
		row3_MinFun.SetActive (false);
		fPlayerFilter.SetActive (true);
		fBestFilter.SetActive (false);
		makeAllTabRedPayOfFun ();
		fPool101.GetComponent<Image> ().sprite = selected;
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fGunShotOpen()
	{
		selectedGameType="GUN";
		row3_MinFun.SetActive (true);
		fPlayerFilter.SetActive (true);
		fBestFilter.SetActive (false);
		makeAllTabRedPayOfFun ();
		fGunShot.GetComponent<Image> ().sprite = selected;
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}

	void makeAllTabRedPayOfFun()
	{
		fPointsRummy.GetComponent<Image> ().sprite = unselected;
		fPool201.GetComponent<Image> ().sprite = unselected;
		fBestOfx.GetComponent<Image> ().sprite = unselected;
		fPool101.GetComponent<Image> ().sprite = unselected;
		fGunShot.GetComponent<Image> ().sprite = unselected;
	}


	/// <summary>
	/// Private tabs only move the highlight; they do not change a filter or redraw a list.
	/// </summary>
	public void pPointsRummyOpen()
	{
		makeAllTabRedPayOfPrivate ();
		pPointsRummy.GetComponent<Image> ().sprite = selected;
	}
	public void pPool201Open()
	{
		makeAllTabRedPayOfPrivate ();
		pPool201.GetComponent<Image> ().sprite = selected;
	}
	public void pBestOfxOpen()
	{
		makeAllTabRedPayOfPrivate ();
		pBestOfx.GetComponent<Image> ().sprite = selected;
	}
	public void pPool101Open()
	{
		makeAllTabRedPayOfPrivate ();
		pPool101.GetComponent<Image> ().sprite = selected;
	}
	public void pGunShotOpen()
	{
		makeAllTabRedPayOfPrivate ();
		pGunShot.GetComponent<Image> ().sprite = selected;
	}
	void makeAllTabRedPayOfPrivate()
	{
		pPointsRummy.GetComponent<Image> ().sprite = unselected;
		pPool201.GetComponent<Image> ().sprite = unselected;
		pBestOfx.GetComponent<Image> ().sprite = unselected;
		pPool101.GetComponent<Image> ().sprite = unselected;
		pGunShot.GetComponent<Image> ().sprite = unselected;
	}

	/// <summary>
	/// Keeps the field for each player toggle set while it is on, and picks the single one that is
	/// on. Trace: turning on 2 gives "2"; then turning on 6 sets both fields, so the filter becomes
	/// null; turning 2 off again leaves "6".
	/// </summary>
	public void cashPlayer2Changed(bool selected)
	{
		selectedMaxPlayerCash=null;
		if(selected)
		{
			maxPlayer2Cash="2";
			selectedMaxPlayerCash=maxPlayer2Cash;
		} else {
			if(maxPlayer6Cash!=null)
			{
				maxPlayer2Cash=null;
				selectedMaxPlayerCash=maxPlayer6Cash;
			} else {
				maxPlayer2Cash=null;
			}
		}
		if((maxPlayer2Cash!=null)&&(maxPlayer6Cash !=null))
		{
			selectedMaxPlayerCash=null;
		}
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	/// <summary>
	/// Mirror of cashPlayer2Changed with the roles of the 2 and 6 fields swapped.
	/// </summary>
	public void cashPlayer6Changed(bool selected)
	{
		selectedMaxPlayerCash=null;
		if(selected)
		{
			maxPlayer6Cash="6";
			selectedMaxPlayerCash=maxPlayer6Cash; 
		} else {
			if(maxPlayer2Cash!=null)
			{
				maxPlayer6Cash=null;
				selectedMaxPlayerCash=maxPlayer2Cash;
			}else {
				maxPlayer6Cash=null;
			}
		}
		if((maxPlayer6Cash!=null)&&(maxPlayer2Cash !=null))
		{
			selectedMaxPlayerCash=null;
		}
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	/// <summary>
	/// Works like the player toggles, but the fallback when both or neither are on is BT instead of
	/// null: BT2 alone gives BT2, BT2 with BT3 gives BT.
	/// </summary>
	public void cashBest2Changed(bool selected)
	{
		selectedGameTypeCash="BT";
		if(selected)
		{
			bestOf2Cash="BT2";
			selectedGameTypeCash=bestOf2Cash;
		} else {
			if(bestOf3Cash!=null)
			{
				bestOf2Cash=null;
				selectedGameTypeCash=bestOf3Cash;
			} else {
				bestOf2Cash=null;
			}
		}if((bestOf2Cash!=null)&&(bestOf3Cash !=null))
		{
			selectedGameTypeCash="BT";
		}
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void cashBest3Changed(bool selected)
	{
		selectedGameTypeCash="BT";
		if(selected)
		{
			bestOf3Cash="BT3";
			selectedGameTypeCash=bestOf3Cash;
		} else {
			if(bestOf2Cash!=null)
			{
				bestOf3Cash=null;
				selectedGameTypeCash=bestOf2Cash;
			} else {
				bestOf3Cash=null;
			}
		}
		if((bestOf3Cash!=null)&&(bestOf2Cash !=null))
		{
			selectedGameTypeCash="BT";
		}
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	/// <summary>
	/// Toggle handlers add or subtract the weight, so the sum stays right only if each toggle
	/// reports on and off in pairs; a repeated off would push it below zero.
	/// </summary>
	public void cashBetLawChanged(bool selected)
	{
		if(selected)
		{
			betFilterValueCash+=1;
		} else {
			betFilterValueCash-=1;
		}
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void cashBetMediumChanged(bool selected)
	{
		if(selected)
		{
			betFilterValueCash+=3;
		} else {
			betFilterValueCash-=3;
		}
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void cashBetHeighChanged(bool selected)
	{
		if(selected)
		{
			betFilterValueCash+=5;
		} else {
			betFilterValueCash-=5;
		}
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	/// <summary>
	/// View-all is stored as given and passed with the other filters; how it combines with them is
	/// up to TableView.
	/// </summary>
	public void cashViewAllChanged(bool selected)
	{
		viewAllCash=selected;
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}



	/// <summary>
	/// Same selection logic as cashPlayer2Changed, applied to the play-chip fields.
	/// </summary>
	public void fPlayer2Changed(bool selected)
	{
		selectedMaxPlayer=null;
		if(selected)
		{
			maxPlayer2="2";
			selectedMaxPlayer=maxPlayer2;
		} else {
			if(maxPlayer6!=null)
			{
				maxPlayer2=null;
				selectedMaxPlayer=maxPlayer6;
			} else {
				maxPlayer2=null;
			}
		}
		if((maxPlayer2!=null)&&(maxPlayer6 !=null))
		{
			selectedMaxPlayer=null;
		}
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fPlayer6Changed(bool selected)
	{
		selectedMaxPlayer=null;
		if(selected)
		{
			maxPlayer6="6";
			selectedMaxPlayer=maxPlayer6; 
		} else {
			if(maxPlayer2!=null)
			{
				maxPlayer6=null;
				selectedMaxPlayer=maxPlayer2;
			}else {
				maxPlayer6=null;
			}
		}
		if((maxPlayer6!=null)&&(maxPlayer2 !=null))
		{
			selectedMaxPlayer=null;
		}
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	/// <summary>
	/// Same best-of logic as cashBest2Changed, writing the play-chip game type.
	/// </summary>
	public void fBest2Changed(bool selected)
	{
		selectedGameType="BT";
		if(selected)
		{
			bestOf2="BT2";
			selectedGameType=bestOf2;
		} else {
			if(bestOf3!=null)
			{
				bestOf2=null;
				selectedGameType=bestOf3;
			} else {
				bestOf2=null;
			}
		}
		if((bestOf2!=null)&&(bestOf3 !=null))
		{
			selectedGameType="BT";
		}
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fBest3Changed(bool selected)
	{
		selectedGameType="BT";
		if(selected)
		{
			bestOf3="BT3";
			selectedGameType=bestOf3;
		} else {
			if(bestOf2!=null)
			{
				bestOf3=null;
				selectedGameType=bestOf2;
			} else {
				bestOf3=null;
			}
		}
		if((bestOf3!=null)&&(bestOf2 !=null))
		{
			selectedGameType="BT";
		}
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	/// <summary>
	/// Weights 1, 3 and 5 as in the cash bet toggles, added to the play-chip sum.
	/// </summary>
	public void fBetLawChanged(bool selected)
	{
		if(selected)
		{
			betFilterValue+=1;
		} else {
			betFilterValue-=1;
		}
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fBetMediumChanged(bool selected)
	{
		if(selected)
		{
			betFilterValue+=3;
		} else {
			betFilterValue-=3;
		}
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fBetHeighChanged(bool selected)
	{
		if(selected)
		{
			betFilterValue+=5;
		} else {
			betFilterValue-=5;
		}
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void fViewAllChanged(bool selected)
	{
		viewAll=selected;
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}

	/// <summary>
	/// Redraws from the cached tableList; no new server request is made.
	/// </summary>
	public void createdChanged(bool selected)
	{
		if(selected)
		{
			selectedPrivateType+=1;
		} else {
			selectedPrivateType-=1;
		}
		tableView.drawListForPrivate (tableList,selectedPrivateType);
	}
	public void invitedChanged(bool selected)
	{
		if(selected)
		{
			selectedPrivateType+=2;
		} else {
			selectedPrivateType-=2;
		}
		tableView.drawListForPrivate (tableList,selectedPrivateType);
	}


	/// <summary>
	/// Entry toggles use the same 1, 3, 5 weighting as the bet filters, on their own sum for
	/// tournaments.
	/// </summary>
	public void tEntryLawChanged(bool selected)
	{
		if(selected)
		{
			entryFilterValue+=1;
		} else {
			entryFilterValue-=1;
		}
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}
	public void tEntryMediumChanged(bool selected)
	{
		if(selected)
		{
			entryFilterValue+=3;
		} else {
			entryFilterValue-=3;
		}
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}
	public void tEntryHeighChanged(bool selected)
	{
		if(selected)
		{
			entryFilterValue+=5;
		} else {
			entryFilterValue-=5;
		}
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}
	public void tViewAllChanged(bool selected)
	{
		viewAllTourna=selected;
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}


	/// <summary>
	/// Loads the scene at build index 2 asynchronously; this view is unloaded along with the
	/// current scene.
	/// </summary>
	public void loadGameBoard()
	{	
        SceneManager.LoadSceneAsync (2);
	}

	public void updateDateTime(string dateTime)
	{	
		txtDateTime.text = dateTime;
	}

	public void watchDemo()
	{
		controller.watchVideo ();
		hideDialogs ();
	}
	public void gameRules()
	{
		controller.gameRules ();
		hideDialogs ();
	}
	public void message()
	{
		controller.messageUrl ();
		hideDialogs ();
	}
	public void myAccount()
	{
		controller.myAccountUrl ();
		hideDialogs ();
	}
	public void referAndEarn()
	{
		controller.referAndEarn ();
		hideDialogs ();
	}
	public void promotion()
	{
		controller.promotion ();
		hideDialogs ();
	}
	/// <summary>
	/// Menus are hidden first; the password dialog then hides the standard dialogs itself before
	/// showing.
	/// </summary>
	public void changePassword()
	{
		hideDialogs ();
		openChangePasswordDialog();
	}
	/// <summary>
	/// Unlike the other menu actions, the three below leave the option menus open.
	/// </summary>
	public void buyChips()
	{
		controller.buyChipsUrl ();
	}
	public void bonusDetail()
	{
		controller.bonusDetailUrl ();
	}
	public void acePointsSummary()
	{
		controller.acePointsUrl ();
	}
	public void howDiscardUrl()
	{
		controller.howDiscardUrl ();
		hideDialogs ();
	}
	public void howShowUrl()
	{
		controller.howShowUrl ();
		hideDialogs ();
	}
	public void howDrawUrl()
	{
		controller.howDrawUrl ();
		hideDialogs ();
	}
	public void howGroupUrl()
	{
		controller.howGroupUrl ();
		hideDialogs ();
	}

	/// <summary>
	/// Logout goes through the yes/no dialog; only the confirm callback, logoutOperation, ends the
	/// session.
	/// </summary>
	public void logout()
	{
		hideDialogs ();
		openMessageDialog(logoutOperation,"Are you sure you want to logout?");
	}

	void logoutOperation()
	{
		hideDialogStanderd ();
		// The controller reports the new state through showLoginViews, which switches the header
		// to its guest form.
		controller.logout(showLoginViews);
	}

	/// <summary>
	/// The logged-in and guest groups are always set opposite to each other; on logout the points
	/// slider is also reset to zero.
	/// </summary>
	public void showLoginViews(bool logined)
	{
		if(logined)
		{
			loggedIn.SetActive (true);
			login.SetActive (false);
			logoutView.SetActive (true);
			guest.SetActive (false);
		}else {
			loggedIn.SetActive (false);
			login.SetActive (true);
			logoutView.SetActive (false);
			guest.SetActive (true);
		    if(userPointsSlider!=null)
		    {
		        userPointsSlider.GetComponent<Slider>().value= 0;
		    }
		}
	}

	/// <summary>
	/// Returns at once when dialogParent is not assigned. The login and sign-up dialogs are not
	/// among those hidden here; hideLogin handles them.
	/// </summary>
	public void hideDialogStanderd() {
		if(dialogParent==null)
		{
		return;
		}
		dialogParent.SetActive (false);
		dialogPasswordChange.SetActive (false);
		dialogMessage.SetActive (false);
		dialogSimpleMessage.SetActive (false);
		dialogForgot.SetActive (false);
		dialogInput.SetActive (false);
		dialogBuyIn.SetActive (false);
		dialogReferNEarn.SetActive (false);
		dialogCreateTable.SetActive (false);
		dialogInvitePlayers.SetActive (false);
	}
	public void hideLogin() {
		dialogLogin.SetActive (false);
		dialogSignUp.SetActive (false);
		// The shared parent of the login and sign-up dialogs is hidden as well, so no empty panel
		// stays on screen.
		dialogLogin.transform.parent.gameObject.SetActive (false);
	}
	/// <summary>
	/// Clears the old error text so a failed attempt's message is not shown again, and slides the
	/// left menu shut.
	/// </summary>
	public void openLoginDialog() {
		hideDialogStanderd ();
		dialogLogin.transform.parent.gameObject.SetActive (true);
		dialogLogin.SetActive (true);
		dialogSignUp.SetActive (false);
		GameUtil.findChildGameObject(dialogLogin,"Error").GetComponent<Text>().text=string.Empty;
		closeLeftMenu();
	}
	public void openSignUpDialog() {
		hideDialogStanderd ();
		dialogLogin.transform.parent.gameObject.SetActive (true);
		dialogLogin.SetActive (false);
		dialogSignUp.SetActive (true);
		GameUtil.findChildGameObject(dialogSignUp,"Error").GetComponent<Text>().text=string.Empty;
	}

	public void openChangePasswordDialog()
	{
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogPasswordChange.SetActive (true);
	}
	public void openReferNEarnDialog()
	{
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogReferNEarn.SetActive (true);
	}

	/// <summary>
	/// Without a logged-in user the login dialog opens instead and no table dialog is shown.
	/// </summary>
	public void openCreateTableDialog()
	{
		print (":::Create table is called:::");
		if(controller.getUser()==null)
		{
			openLoginDialog ();
			return;
		}
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogCreateTable.SetActive (true);

	}

	/// <summary>
	/// Returns the dialog object so the caller can fill it in after it is shown.
	/// </summary>
	public GameObject openInvitePlayerDialog()
	{
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogInvitePlayers.SetActive (true);
		return dialogInvitePlayers;
	}
	/// <summary>
	/// The callback is attached before setData, so it is in place by the time the dialog receives
	/// its data.
	/// </summary>
	public void openBuyInDialog(DialogBuyIn.DialogCallback dialogCallback,GameRecord gr,User user)
	{
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogBuyIn.SetActive (true);
		DialogBuyIn buyInDialog=dialogBuyIn.GetComponent<DialogBuyIn> ();
		buyInDialog.dialogCallback=dialogCallback;
		buyInDialog.setData (gr,user);
	}
	public void join()
	{
		openMessageDialog(loadGameBoard,"Do you want to join Play Chip Table?");
	}

	/// <summary>
	/// The callback goes to the dialog's DialogJoinConfirm component, and the Message child's text
	/// is replaced with the given text.
	/// </summary>
	public void openMessageDialog(UnityEngine.Events.UnityAction  dialogCallback,string message="Do you want to join Play Chip Table?") {
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogMessage.SetActive (true);
		//Here pass the call back method of the dialog to the Join confirm dialog
		dialogMessage.GetComponent<DialogJoinConfirm>().SetupDelegateCallback(dialogCallback);
		GameUtil.findGameObject (dialogMessage, "Message").GetComponent<Text> ().text = message;

		GameObject no = GameUtil.findGameObject (dialogMessage, "No");
		Button noBtn = no.GetComponent<Button> ();
	}

	/// <summary>
	/// close shows or hides the close control and progress shows or hides the loading image; the
	/// defaults give a message with a spinner and no close button.
	/// </summary>
	public void openSimpleMessageDialog(string message="Do you want to join Play Chip Table?",bool close=false,bool progress=true) {
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogSimpleMessage.SetActive (true);

		DialogSimpleMessageView simpleView=dialogSimpleMessage.GetComponent<DialogSimpleMessageView>();
		simpleView.setMessage (message); 
		simpleView.closeActive (close);
		simpleView.loadinImageActive (progress);
		Debug.Log ("Close="+close);
	}

    public void openForgotDialog() {
        hideDialogStanderd ();
        dialogParent.SetActive (true);
        dialogForgot.SetActive (true);
    }
	/// <summary>
	/// The Close child is looked up on each call; if it is not found, the button cached from an
	/// earlier call is shown or hidden instead.
	/// </summary>
	public DialogInputView openInputDialog(string message="Do you want to join Play Chip Table?",string labelText="Enter",bool close=false) {
		hideDialogStanderd ();
		dialogParent.SetActive (true);
		dialogInput.SetActive (true);

		DialogInputView inputView = dialogInput.GetComponent<DialogInputView>();

		inputView.setBodyMessage(message);
		inputView.setInputLabel(labelText);

		if(GameUtil.findGameObject (dialogInput, "Close")!=null)
		{
			closeButton= GameUtil.findGameObject (dialogInput, "Close");
		}
		if(close)
		{
			closeButton.SetActive (true);
		}else {
			closeButton.SetActive (false);
		}
		return inputView;
	}


//PlayMin List

	public void addListItemPlayMin() {
		// The prefab is placed at the container's position and rotation, but no parent is given,
		// so it is not attached under the container.
		GameObject go=Instantiate (listItemPlayMinPrefab, listItemPlayMinContainer.transform.position, listItemPlayMinContainer.transform.rotation);
	}

	/// <summary>
	/// For a user, chips, level and points fill the header, and any open standard dialog is closed.
	/// For null, the texts are reset to empty or 0, but the slider and profile fields keep their
	/// old values.
	/// </summary>
	public void displayUser(User user)
	{
        if(user!=null)
        {
            userType.text = Constants.KeyValue.value (user.userLevel);
            userName.text= user.playChipsStr+"/"+user.realChipsStr+" CR";
            realChips.text=""+user.realChipsStr;
            playChips.text=""+user.playChipsStr;
            bonusChips.text=""+user.bonusChips;

            if(userPointsSlider!=null)
            {                
                // Points are scaled against 20000, so 5000 points gives 0.25; the Slider clamps
                // values outside its range.
                userPointsSlider.GetComponent<Slider>().value= (float)user.points / 20000f;
                userPointsSlider.transform.parent.GetComponent<ToolTipView>().toolTipText = ""+user.points+" 1stRummy Points";
            }
            hideDialogStanderd();
            print (":::::::::::SET THE IMAGE HERE:::::::::::");
            _UserCoins.text = user.playChipsStr;
            _Level.text = "Level " + user.userLevel;
        }else
        {
            userType.text = string.Empty;
            userName.text = string.Empty;
            realChips.text = ""+0;
            playChips.text = ""+0;
            bonusChips.text = "0";
            hideDialogStanderd();
        }
    }

	/// <summary>
	/// A random query value makes each request URL different, so a cached copy of an older picture
	/// is not returned. The image is applied only when userPictureImg is assigned.
	/// </summary>
	IEnumerator loadProfileImage(string url)
	{
	UnityWebRequest www = UnityWebRequest.Get(url+"?t="+UnityEngine.Random.Range(1,1000000000));
	Texture2D tex = new Texture2D(4,4, TextureFormat.DXT1, false);
		
		yield return  www.Send();
		if(www.isNetworkError) {
			Debug.Log("Error Downloading="+www.error);
		}
		else {
			// display the loaded image
			byte[] results = www.downloadHandler.data;
			tex.LoadImage(results);

			Rect rec = new Rect(0, 0, tex.width, tex.height);
			if(userPictureImg!=null)
			{
			userPictureImg.GetComponent<Image>().sprite=Sprite.Create(tex, rec, new Vector2(0.5f, 0.5f),10);
			}
		}	
		www.Dispose();
	}

	/// <summary>
	/// The three refresh methods redraw a list with the filters already stored, without changing
	/// any of them.
	/// </summary>
	public void refreshCashList()
	{
		tableView.drawListForCash (selectedGameTypeCash,selectedMaxPlayerCash,""+betFilterValueCash,viewAllCash);
	}
	public void refreshFunList()
	{
		tableView.drawListForFun (selectedGameType,selectedMaxPlayer,""+betFilterValue,viewAll);
	}
	public void refreshTournaList()
	{
		tableView.drawListForTourna (selectedGameTypeTourna,selectedMaxPlayer,""+entryFilterValue,viewAllTourna);
	}

	public void refreshPlayChips()
	{
		controller.refreshPlayChips ();
	}

	/// <summary>
	/// Both left menu slides run on the Animations singleton's coroutine host.
	/// </summary>
	public void openLeftMenu()
	{
		Animations.Instance.StartCoroutine (Animations.Instance.slideRightOpen (leftMenu));
	}

	public void closeLeftMenu()
	{
		Animations.Instance.StartCoroutine (Animations.Instance.slideRightClose (leftMenu));
	}
}
