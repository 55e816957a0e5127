/*
 * Central switch for gameplay dialogs. Most open methods first call `hideAllDialog`, then turn on
 * the `dialogParent` backdrop and one dialog, write its "Message" text and set Close, No or
 * progress visibility. The confirm and self dialogs return their `DialogJoinConfirm` with the
 * callbacks attached. The static `closeButton` and `loadinImage` keep the last object found, so a
 * dialog without such a child reuses one from an earlier call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
public class DialogsGamePlay : MonoBehaviour {
	private const string TAG = "DialogsGamePlay ";

	/**
	 * All Dialogs Role
	 * 
	 * dialogParent -> Parent dialog it will appear while showing any dialog, for out side click
	 * dialogSimpleMessage  -> simple message with close and progress displaying
	 * dialogConfirmMessage -> message for confirm from user
	 */
	public GameObject dialogParent;
	public GameObject dialogSimpleMessage;
    public GameObject dialogMobSimpleMessage;
    public GameObject dialogConfirmMessage;
	public GameObject dialogReferNEarn;
	public GameObject dialogReportProblem;
	public GameObject dialogResult;
	public GameObject dialogHistory;
	public GameObject dialogOutSideTouchStop;
	public GameObject dialogSelfHandle;
	public GameObject dialogLastHand;
	/// <summary>
	/// One-shot switch: the next `openResultDialog` uses the last-hand panel and clears it.
	/// </summary>
	public bool openLastHand;
	/*
	 * Simple part is the loading image 
	 */
	private static GameObject loadinImage;

	void Start () {

	}
	void Update () {
	}

	/*
	 * To hide and unintiante all Dialog 
	 */
	public void hideAllDialog() {
		// `dialogSelfHandle` and `dialogLastHand` are not hidden here, so they survive any open
		// method that starts with this call.
		if (dialogParent == null) {
			return;
		}
		dialogParent.SetActive (false);
		dialogSimpleMessage.SetActive (false);
        dialogMobSimpleMessage.SetActive (false);
        dialogConfirmMessage.SetActive (false);
		dialogReferNEarn.SetActive (false);
		dialogReportProblem.SetActive (false);
		dialogResult.SetActive (false);
		dialogHistory.SetActive (false);

		dialogOutSideTouchStop.SetActive(false);
	}

	/*
	 * if user click on result the donr have to touch any thing in game table
	 * just open this dialog parent only 
	 */
	public void openUnTouchable (){
		// Shows only the touch blocker; `hideAllDialog` turns it off again.
		dialogOutSideTouchStop.SetActive (true);
	}
	/*
	 * Open refer and earn dialog 
	 */
	public void openReferNEarnDialog() {
		hideAllDialog ();
		dialogParent.SetActive (true);
		dialogReferNEarn.SetActive (true);

	}


	/*
	* Open self handled confirm dialog
	*/
	static GameObject closeButton = null;
	/// <summary>
	/// Shows `dialogSelfHandle` over whatever is open, without `hideAllDialog` or the backdrop, and
	/// attaches both callbacks.
	/// </summary>
	public DialogJoinConfirm openSelfDialog (UnityAction dialogCallback, string message = "Do you want to join Play Chip Table?", bool optionNo = true, bool close = false, bool outSideClickable = false, UnityEngine.Events.UnityAction dialogCallbackNo = null){
		DialogJoinConfirm dialogJoin = dialogSelfHandle.GetComponent<DialogJoinConfirm> ();

		dialogSelfHandle.SetActive (true);
		dialogJoin.SetupDelegateCallback (dialogCallback);
		dialogJoin.SetupDelegateCallbackNo (dialogCallbackNo);
		
		GameObject messageText = GameUtil.findGameObject (dialogSelfHandle, "Message");
		messageText.GetComponent<Text>().text = message;
		
		GameObject buttonNo = GameUtil.findChildGameObject(GameUtil.findChildGameObject (dialogSelfHandle, "Buttons"), "No");

		Button noButton = buttonNo.GetComponent<Button> ();
		buttonNo.SetActive (optionNo);
		
		// close 
		if (GameUtil.findGameObject (dialogSelfHandle, "Close") != null) {
			// When there is no Close child, `closeButton` keeps whatever an earlier open call
			// found.
			closeButton = GameUtil.findGameObject (dialogSelfHandle, "Close");
		}
		
		closeButton.SetActive (close);

		return dialogJoin;
	}
	public void closeSelfDialog() {
		dialogSelfHandle.SetActive (false);
	}

	/*
	* Open report problem dialog 
	*/
	public void openReportProblemDialog() {
		hideAllDialog ();
		dialogParent.SetActive (true);
		dialogReportProblem.SetActive (true);
		
	}

	/*
	* Open confirm dialog
	*/
	public DialogJoinConfirm openConfirmDialog (UnityAction dialogCallback, string message = "Do you want to join Play Chip Table?", bool optionNo = true, bool close = false, bool outSideClickable = false, UnityEngine.Events.UnityAction dialogCallbackNo = null){
		hideAllDialog ();
		dialogParent.SetActive (true);
		dialogConfirmMessage.SetActive (true);

		// The backdrop ends up on only when outside clicks are not allowed.
		dialogParent.SetActive (!outSideClickable);

		DialogJoinConfirm dialogJoin = dialogConfirmMessage.GetComponent<DialogJoinConfirm> ();
		dialogJoin.SetupDelegateCallback (dialogCallback);
		dialogJoin.SetupDelegateCallbackNo (dialogCallbackNo);
		
		GameObject messageText = GameUtil.findGameObject (dialogConfirmMessage, "Message");
		messageText.GetComponent<Text>().text = message;

		GameObject buttonNo = GameUtil.findChildGameObject(GameUtil.findChildGameObject (dialogConfirmMessage, "Buttons"), "No");

		Button noButton = buttonNo.GetComponent<Button> ();
		buttonNo.SetActive (optionNo);

		// close 
		if (GameUtil.findGameObject (dialogConfirmMessage, "Close") != null) {
			closeButton = GameUtil.findGameObject (dialogConfirmMessage, "Close");
		}

		if (closeButton != null) {
		    closeButton.SetActive (close);
		}

		return dialogJoin;
	}

	/*
	 * Open result dialog after game over
	 */
	public void openResultDialog(ISFSObject param, GameRecord gr, bool waittingNextGame = false, bool closeButton = false) {
		hideAllDialog ();
		DialogResultView resultView;
		// The last-hand path shows its panel without the backdrop.
		if (!openLastHand) {
			dialogParent.SetActive (true);
			dialogResult.SetActive (true);
			resultView = dialogResult.GetComponent<DialogResultView> ();
		} else {
			dialogLastHand.SetActive (true);
			resultView = dialogLastHand.GetComponent<DialogResultView> ();
			openLastHand = false;
		}

		resultView.setData (param);
		resultView.setGameRecord (gr);
		resultView.setClose (closeButton);

		if (waittingNextGame) {
			// The countdown length comes from `WAITING_NEXT_GAME_TIME_OUT` parsed as an integer;
			// missing or non-numeric text makes `int.Parse` throw.
			resultView.setGameResult (waittingNextGame, int.Parse (param.GetUtfString ("WAITING_NEXT_GAME_TIME_OUT")));
		}
	}

	/*
	* Open history dialog
	*/
	public void openDialogHistory(ISFSObject param) {
		// Opens over the current dialogs, without `hideAllDialog` or the backdrop.
		dialogHistory.SetActive (true);
		DialogHistoryView dialogHistoryView = dialogHistory.GetComponent<DialogHistoryView> ();
		dialogHistoryView.loadHistory (param);
	}

	/*
	 *  Dialog simple message, fr warning, info, etc.... 
	 */
	public void openSimpleMessageDialog(string message = "Do you want to join Play Chip Table?", bool close = false, bool progress = true, bool outSideClickable = false) {
		hideAllDialog ();
		dialogParent.SetActive (!outSideClickable);
		dialogSimpleMessage.SetActive (true);
		
		GameObject messageText = GameUtil.findGameObject (dialogSimpleMessage, "Message");
		messageText.GetComponent<Text>().text = message;

		// close 
		if (GameUtil.findGameObject (dialogSimpleMessage, "Close") != null) {
			closeButton = GameUtil.findGameObject (dialogSimpleMessage, "Close");
		}

		// progress
		if (GameUtil.findGameObject (dialogSimpleMessage, "LoadinImage") != null) {
			loadinImage = GameUtil.findGameObject(dialogSimpleMessage, "LoadinImage");
		}

		if (close) {
			if(closeButton != null) {
			    closeButton.SetActive(true);
			}
		} else {
			if(closeButton != null) {
			    closeButton.SetActive(false);
			}
		}
		
		// `loadinImage` may come from an earlier call if this dialog has no LoadinImage child.
		if (progress) {
			loadinImage.SetActive(true);
		} else {
			loadinImage.SetActive(false);
		}
	}

    /// <summary>
    /// Mobile variant: it sets only the backdrop and message, with no Close or progress handling.
    /// </summary>
    public void openMobSimpleMessageDialog(string message = "Do you want to join Play Chip Table?", bool close = false, bool progress = true, bool outSideClickable = false) {
		hideAllDialog ();
		dialogParent.SetActive (!outSideClickable);
		dialogMobSimpleMessage.SetActive (true);
		
		GameObject messageText = GameUtil.findGameObject (dialogMobSimpleMessage, "Message");
		messageText.GetComponent<Text>().text = message;

	}
}
