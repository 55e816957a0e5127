/*
 * Shows the game-over result panel. `setData` stores the server's result object and rebuilds the
 * player table. It destroys the old rows, clones `tableRow` once per entry in
 * `GAME_RESULT_USER_LIST`, and loads the dummy card image. `setGameRecord` fills the bet text and
 * adjusts the leave button and header for some sub types. `setGameResult` starts a one-per-second
 * countdown to the next game. Passing null to either setter keeps the value already stored and
 * still redraws from it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class DialogResultView : MonoBehaviour {

	public Text resultId; // top text to show game result id
	public Text betValue; // bet value
	public Text timerValues; // timer value

	public Text totalChipsHeader;
	public GameObject tableBody; // container for result of each player
	public GameObject tableRow; // one row in container 
	public GameObject close;
	public GameObject gamePlay;

	public Button leaveGame;
	public Button rebuyButton;
	public Button prizeSplit;
	public GameObject dummyCardGameObject;
	/// <summary>
	/// Loads the card sprite from `Resources` as "sm/" plus the full card value, and returns early
	/// when the object or its value is missing. The rank taken from the characters after the first
	/// maps "01", "11", "12" and "13" to A, J, Q and K; for example, "12" becomes "Q".
	/// </summary>
	void setDummyCard(ISFSObject dummyCard) {

		if(dummyCard == null) return;

		string cardValue = dummyCard.GetUtfString("CARD_RESOURCE_VALUE");
		if(cardValue == null) return;

		string rank = cardValue.Substring(1);

		if(rank == "01") {
			rank = "A";
		} else if(rank == "11") {
			rank = "J";
		} else if(rank == "12") {
			rank = "Q";
		} else if(rank == "13") {
			rank = "K";
		}

		Image cardImage = GameUtil.findGameObject(dummyCardGameObject, "CardImage").GetComponent<Image>();
		Sprite cardImageSprite = null;
		cardImage.sprite = Resources.Load("sm/" + cardValue, typeof(Sprite)) as Sprite;

	}

	public GameBoardView gameBoardView;
	public Transform resultRowContainer;
	GameBoardController gbc;
	void Start(){
		gbc = gamePlay.GetComponent<GameBoardController> ();
	}

	ISFSObject data; // data for result store
	GameRecord gameRecord; // game record information
	/// <summary>
	/// Set by `setGameResult` to the flag it was last called with.
	/// </summary>
	bool idGameResult = false;
	/// <summary>
	/// True only while `updateResult` builds rows, so each `makeRow` call can pass it to its row
	/// view; it is reset afterwards.
	/// </summary>
	bool isAllDroped = false;

	// se any update 
	void Update(){
	}
	// set data for each row 
	public void setData(ISFSObject data){
		// A null argument keeps the earlier data, so `updateResult` redraws the last result
		// instead of clearing it.
		if (data != null) {
			this.data = data;
		}
		updateResult ();
	}
	public void setGameRecord(GameRecord gameRecord) {
		if (gameRecord != null) {
			this.gameRecord = gameRecord;
		}
		updateInfo ();
		leaveGame.enabled = true;

		// Sub types "101" and "201", and any sub type containing "BT", hide the leave button and
		// relabel the chips column as counts.
		if(gameRecord.gameSubType == "101" || gameRecord.gameSubType == "201" || gameRecord.gameSubType.Contains("BT")) {
			leaveGame.gameObject.SetActive(false);
			totalChipsHeader.text = "Total Counts";
		}

	}

	public void setGameResult(bool isGameResult, int sec) {
		idGameResult = isGameResult;
		if (isGameResult) {
			leaveGame.interactable = true;
			// The coroutine is run by the `Animations` instance rather than this component, so
			// deactivating this dialog does not stop it; the `timerValues` null check in `timer`
			// is what ends it early.
			Animations.Instance.StartCoroutine(timer(sec));
		}
	}

	/// <summary>
	/// Shows the remaining seconds, then decrements the count and waits one second. With `sec` = 8
	/// it shows 8 and 7 while leaving is allowed. The button is disabled right after 6 is shown and
	/// stays disabled through 1. A `sec` of 6 or less disables it on the first tick.
	/// </summary>
	IEnumerator timer(int sec) {
		Debug.Log ("Timer Start For " + sec);
		int seconds = sec;
		leaveGame.interactable = true;
		while(seconds > 0) {	
			// for scen not active and still timer tic toc
			if(timerValues == null) {
				yield break;
			}
			timerValues.text = "Next game starts in " + seconds + " seconds";
			seconds--;
			if(seconds < 6) {
				leaveGame.interactable = false;
			}
			yield return new WaitForSeconds(1);
		}
	}
	void updateResult(){

		if (data == null)
			return;


		// Rebuy is visible only when auto rebuy is off, and the sub type and tournament check
		// below can still hide it.
		if(rebuyButton != null && gameBoardView != null) {
			// add condition to auto ReBuy
			rebuyButton.gameObject.SetActive(!gameBoardView.getController().settingView.isAutoReBuy());

			// point and deal are not allowing for rebuy 
			if(gameBoardView.getController().getGameRecord().gameSubType == "101" || gameBoardView.getController().getGameRecord().gameSubType == "201" || gameBoardView.getController().getGameRecord().gameSubType == "BT2" || gameBoardView.getController().getGameRecord().gameSubType == "BT3" || gameBoardView.getController().getGameRecord().gameCategoryType == "TOURNAMENT") {
				rebuyButton.gameObject.SetActive(false);
			}
		}


		Debug.Log ("On Data Update" + data.GetDump ());
		resultId.text = data.GetUtfString ("GAME_UNIQUE_ID");
		
		//	{GAME_RESULT_USER_LIST=SFSArray: [
		//		{USER_ID=3, RESULT_TEXT=Dropped, USER_STATUS=PLAYING}, 
		//		{USER_ID=25, RESULT_TEXT=game over, USER_STATUS=PLAYING}, 
		//		{USER_ID=26, RESULT_TEXT=Winner, USER_STATUS=WINNER}], 
		//	GAME_UNIQUE_ID=B0TP8DJZ8V}
		
		ISFSArray array = data.GetSFSArray ("GAME_RESULT_USER_LIST");
		if (array == null)
		{
			Debug.Log ("GAME_RESULT_USER_LIST: Is null");
			return;
		}

		// Without `tableBody`, only clones named "UserResultRow(Clone)" are removed, so the
		// template row and other siblings survive. Otherwise every child goes. `Destroy` is
		// deferred to the end of the frame, so `childCount` stays stable during the loop.
		if(tableBody == null) {
			for(int i = 0; i < resultRowContainer.childCount; i++) {
				GameObject child = resultRowContainer.GetChild(i).gameObject;
				if(child.name.Contains("UserResultRow(Clone)")) {
					Destroy(child);
				}
			}
		} else {
			for(int i = 0; i < resultRowContainer.transform.childCount; i++) {
				Destroy(resultRowContainer.transform.GetChild(i).gameObject);
			}
		}
		// Ends true only if every entry's lowercased result is "drop" or "middle drop", or its
		// status is WINNER. For example, drop, middle drop and WINNER give true, while one "game
		// over" makes it false.
		isAllDroped = true;
		for(int i=0; i<array.Size(); i++)
		{
			ISFSObject userdata = array.GetSFSObject(i);
			string result = userdata.GetUtfString("RESULT_TEXT").ToLower();
			if(result != "drop" && result != "middle drop" && userdata.GetUtfString("USER_STATUS") != "WINNER") {
				isAllDroped = false;
				break;
			}
		}
		for (int i = 0; i < array.Size(); i++)
		{
			makeRow (array.GetSFSObject(i));
		}
		// Cleared so the flag only affects the rows built just above.
		isAllDroped = false;


		setDummyCard(data.GetSFSObject("DUMMY_CARD"));
	}
	void updateInfo(){
		betValue.text = gameRecord.bet;
		// Clears any countdown text left from an earlier result.
		timerValues.text = string.Empty;

	}

	public void setClose(bool enable){
		if (close != null) {
			close.SetActive (enable);
		}
	}

	// make row for each user by cloning 
	void makeRow(ISFSObject data){
		GameObject tableRowObject = (GameObject)Instantiate(tableRow);
		if(tableBody == null) {
			tableRowObject.transform.SetParent(resultRowContainer);
			// The new row is moved to a sibling index two less than the child count of the
			// template's parent; a parent with 5 children puts it at index 3.
			tableRowObject.transform.SetSiblingIndex(tableRow.transform.parent.transform.childCount - 2);
		} else {
			tableRowObject.transform.SetParent(resultRowContainer);
		}
		
		TableResultRowView tableResultRowView = tableRowObject.GetComponent<TableResultRowView>();
		tableResultRowView.setData(data, isAllDroped);
		
		tableRowObject.SetActive(true);
		// Copies the template's x scale, forces y to 1, and uses the template's y scale as z.
		tableRowObject.transform.localScale = new Vector3( tableRow.transform.localScale.x, 1, tableRow.transform.localScale.y);

	}
	
	public void OnEnable() {
		// Leaving is blocked on every show until `setGameResult` re-enables it.
		leaveGame.interactable = false;
	}
}
