/*
 * Appends table chat lines for this game's room. `Start` subscribes `receiveMessage` to
 * `ServerManager`'s table message event and `OnDestroy` removes it; a new delegate over the same
 * method and target compares equal, so the removal matches. Each accepted message clones
 * `chatMessagePref` into `messageContainer` as "[time] user: text", alternates the colour and
 * scrolls the list to its end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Util;
using Sfs2X.Entities.Data;

public class DialogTableMessage : MonoBehaviour {
	
	public GameObject gamePlay;
	// parent for message
	public GameObject messageContainer;
	
	// for decoration purpose of message only
	public GameObject chatMessagePref;
	
	// controller
	GameBoardController gbc;


	void Start() {

		gbc = gamePlay.GetComponent<GameBoardController> ();

		// listen for receive 
		ServerManager.TabletMessageEventer += new ServerManager.TabletMessageEvent (receiveMessage);
	}
	void Update() {

	}
	
	public void OnDestroy() {
		ServerManager.TabletMessageEventer -= new ServerManager.TabletMessageEvent (receiveMessage);
	}
	
	bool oddRow = false;
	public void receiveMessage(ISFSObject obj) {
		
		// check for room name of chat message
		if (gbc.getRoomName () != obj.GetUtfString ("ROOM_NAME")) {
			return;
		}

		string userName = obj.GetUtfString ("USER_NAME");
		string stringMessage = obj.GetUtfString ("MESSAGE");
		// get the time
		string time = System.DateTime.Now.ToString("hh:mm");
		
		GameObject chatMessage = null;
		chatMessage = (GameObject)Instantiate(chatMessagePref, messageContainer.transform.position, messageContainer.transform.rotation);
		chatMessage.transform.SetParent(messageContainer.transform);
		
		chatMessage.SetActive (true);
		chatMessage.transform.localScale = new Vector3( messageContainer.transform.localScale.x, 1, messageContainer.transform.localScale.y);

		chatMessage.GetComponent<Text>().text = "[" + time +"] " + userName + ": " + stringMessage;
		chatMessage.SetActive (true);

		// Every second message is drawn black; the others keep the prefab's colour.
		if (oddRow) {
			chatMessage.GetComponent<Text>().color = new Color(0, 0, 0, 1);
		}
		oddRow = !oddRow;

		// Scrolls now and again 0.2 s later in `delayWork`, once the layout has had time to
		// include the new line.
		this.messageContainer.transform.parent.parent.GetComponent<ScrollRect> ().verticalScrollbar.value = 0;
		Animations.Instance.StartCoroutine (delayWork ());



	}
	
	IEnumerator delayWork() {
		yield return new WaitForSeconds(.2f);
		
		// The coroutine runs on `Animations.Instance`, so the container may already be destroyed
		// when it resumes.
		if (messageContainer != null) {
			messageContainer.transform.parent.parent.GetComponent<ScrollRect> ().verticalScrollbar.value = 0;
		}
		
	}

}
