/*
 * Collects up to eight invitee addresses for a private table and sends them to the server. Each
 * address added gets a row in emailIdContainer, and that row's close button carries the address so
 * deleteEmails removes the matching entry and row. setData must run before sendInvite, because
 * sendInvite reads the room name from the stored data. The server's reply arrives in
 * inviteUserEvent through the ServerManager event that Start subscribes to and OnDestroy releases.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Sfs2X.Entities.Data;
using Constants;
using System;

public class InviteDialogView : MonoBehaviour
{
	public GameObject mainCamera;
	public InputField inputEmail;
	public GameObject emailIdContainer;
	public GameObject emailItemPrefab;
	public Text tableDetail;
	public Text startTime;
	public Button sendButton;
	/// <summary>
	/// Addresses in the order they were added; both addEmail overloads enforce the cap of eight.
	/// </summary>
	ArrayList emailids = new ArrayList ();
	DashboardView dashView;
	ISFSObject data;
	bool isInit;
	int emailCount;
	// Use this for initialization
	void Start ()
	{
		dashView = mainCamera.GetComponent<DashboardView> ();
		sendButton.interactable = false;
		ServerManager.InviteUserEventer += new ServerManager.InviteUserEvent (inviteUserEvent);
		isInit = true;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnEnable ()
	{
		Debug.Log ("OnEnable");
		emailIdContainer.transform.Clear ();
	}

	void OnDestroy ()
	{
		ServerManager.InviteUserEventer -= new ServerManager.InviteUserEvent (inviteUserEvent);
	}

	public void addEmail ()
	{
		if (emailids.Count == 8) {
			return;
		}
		// Empty input and the user's own nickname (compared after trimming) are discarded, but
		// stored addresses keep any surrounding spaces.
		if (inputEmail.text == String.Empty || inputEmail.text.Trim () == dashView.controller.getUser ().nickName) {
			inputEmail.text = String.Empty;
			return;
		}
		GameObject email = GameObject.Instantiate (emailItemPrefab) as GameObject;
		email.transform.SetParent (emailIdContainer.transform);
		email.transform.localScale = new Vector3 (1, 1, 1);
		email.SetActive (true);
		GameObject textGo = email.findGameObject ("Text");
		Text text = textGo.GetComponent<Text> ();
		text.text = String.Empty + inputEmail.text;

		GameObject closeGo = email.findGameObject ("close");
		Button close = closeGo.GetComponent<Button> ();
		close.onClick.AddListener (deleteEmails);

		// The address is stored on the close button's EmailId so deleteEmails can tell which entry
		// a click removes.
		EmailId emailObj = close.GetComponent<EmailId> ();
		emailObj.emailId = String.Empty + inputEmail.text;

		emailCount = addEmail (inputEmail.text);

		inputEmail.text = String.Empty;

		sendButton.interactable = true;
	}

	public void clearTextFeild ()
	{
		inputEmail.text = String.Empty;
	}

	public void clearEmails ()
	{
		emailids.Clear ();
		foreach (Transform child in emailIdContainer.transform) {
			Destroy (child.gameObject);
		}
		sendButton.interactable = false;
	}

	public void deleteEmails ()
	{
		// The clicked close button is the selected object, and its parent is the whole row.
		GameObject currGO = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
		EmailId emailObj = currGO.GetComponent<EmailId> ();
		// Remove drops only the first match, so if an address was added twice, one copy stays in
		// the list.
		int size = deleteEmails (emailObj.emailId);
		if (size == 0) {
			sendButton.interactable = false;
		}
		Destroy (currGO.transform.parent.gameObject);
	}

	public int addEmail (string emailid)
	{
		// At eight entries nothing is added and 8 is returned.
		if (emailids.Count == 8) {
			return emailids.Count;
		}
		emailids.Add (emailid);
		foreach (string email in emailids) {
			Debug.Log (email);
		}
		return emailids.Count;
	}

	public int deleteEmails (string email)
	{
		emailids.Remove (email);
		return emailids.Count;
	}

	public void sendInvite ()
	{
		String emails = String.Empty;
		// Joins with commas and no trailing separator: [a, b, c] gives "a,b,c", and an empty list
		// gives an empty string.
		for (int i = 0; i < emailids.Count; i++) {
			if (i == 0) {
				emails += (string)emailids [i];
			} else {
				emails = emails + "," + (string)emailids [i];
			}
		}
		Debug.Log ("Invite User=" + emails);
		ISFSObject param = new SFSObject ();
		param.PutUtfString ("PRIVATE_TABLE_ID", data.GetUtfString ("ROOM_NAME"));
		param.PutUtfString ("INVITED_USERS_IN_PRIVATE_TABLE", emails);
		ServerManager.Instance.inviteUserPrivateTable (param);
		// The list is kept until the server accepts it, so a refused invite can be sent again.
		sendButton.interactable = false;
	}

	public void setData (ISFSObject param)
	{
		data = param;
		Debug.Log (String.Empty);
		// Start time in milliseconds is creation time plus delay, e.g. 1000 + 500 = 1500;
		// long.Parse throws if either string is not a number.
		long utcGameArrangeStartTime = long.Parse (param.GetUtfString ("CREATED_TIME")) + long.Parse (param.GetUtfString ("GAME_START_DELAY_TIME"));
		var startDateTime = utcGameArrangeStartTime.dateTimeFromMilliSeconds ();
		tableDetail.text = "Table ID : " + param.GetUtfString ("ROOM_NAME") + " | " + param.GetUtfString ("GAME_SUB_TYPE").value () + " | Bet : " + param.GetUtfString ("BET") + " Real Chips";
		string format = "dd MMM yy HH:mm";
		this.startTime.text = "Start Time : " + (startDateTime.ToLocalTime ()).ToString (format);
	}

	public void inviteUserEvent (ISFSObject param)
	{
		// OPCODE "200" means accepted, so the list is cleared and the result message shown; any
		// other code reopens this dialog with the kept list and re-enables sending.
		if (param.GetUtfString ("OPCODE") == "200") {
			emailids.Clear ();
			dashView.hideDialogs ();
			dashView.hideDialogStanderd ();
			dashView.openSimpleMessageDialog (param.GetUtfString ("RESULT_MESSAGE"), true, false);
		} else {
			dashView.hideDialogs ();
			dashView.hideDialogStanderd ();
			dashView.openInvitePlayerDialog ();
			sendButton.interactable = true;
		}
	}
}
