/*
 * Runs a chat panel: typed text is sent through GameBoardController, and each received message for
 * the current room becomes a row. receiveMessage is a coroutine that waits until Start has found
 * gbc, drops messages for other rooms, and fills a prefab row with sender, local time, message and
 * first letter. It alternates the row colours as it goes. delayWork then sets the scrollbar again,
 * blanks the new row once when deleteChat is set, and hides an empty first row.
 */
using Sfs2X.Entities.Data;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;


public class DialogChatMessage : MonoBehaviour
{
    #region Inspector 
    public GameObject gamePlay;
    public GameObject messageContainer;
    public GameObject chatMessagePref;

    public InputField inputText;
    public Color messageColor;

    public Color colorOdd;
    public Color colorEven;
    #endregion

    private GameBoardController gbc;
    private bool oddRow;
    /// <summary>
    /// One-shot flag: the next received row is blanked and its icon hidden, then the flag resets to
    /// false.
    /// </summary>
    public bool deleteChat;
    // Use this for initialization
    void Start()
    {
        gbc = gamePlay.GetComponent<GameBoardController>();

        ISFSObject data = new SFSObject();
        data.PutUtfString("ROOM_NAME", gbc.getRoomName());
        data.PutUtfString("USER_NAME", string.Empty);
        data.PutUtfString("CHAT_MESSAGE", "Hi");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDestroy()
    {
    }

    public void sendMessage()
    {
        // Whitespace-only input is not sent and stays in the field. Otherwise the text is sent
        // untrimmed.
        if (inputText.text.Trim() != string.Empty)
        {
            ISFSObject data = new SFSObject();
            data.PutUtfString("CHAT_MESSAGE", inputText.text);
            gbc.chatMessageRequest(data);
            inputText.text = string.Empty;
        }

    }


    public System.Collections.IEnumerator receiveMessage(ISFSObject obj)
    {
        // A message can arrive before Start has run, so this waits frame by frame until gbc is
        // set.
        yield return new WaitWhile(() => gbc == null);

        if (gbc.getRoomName() != obj.GetUtfString("ROOM_NAME"))
        {
            yield break;
        }
        string userName = obj.GetUtfString("USER_NAME");
        string message = obj.GetUtfString("CHAT_MESSAGE");

        // "hh" is a 12-hour clock with no AM/PM marker, taken from local time on receipt.
        String timeText = DateTime.Now.ToString("hh:mm");

        GameObject go = null;
        go = Instantiate(chatMessagePref, messageContainer.transform.position, messageContainer.transform.rotation) as GameObject;
        go.transform.SetParent(messageContainer.transform);
        go.SetActive(true);
        go.transform.localScale = new Vector3(messageContainer.transform.localScale.x, 1f, messageContainer.transform.localScale.y);
        go.GetComponent<ChatContent>().SenderName.text = userName;
        go.GetComponent<ChatContent>().time.text = timeText;
        go.GetComponent<ChatContent>().ChatMessage.text = message;
        // Takes the sender's first letter; an empty or null USER_NAME leaves it empty.
        go.GetComponent<ChatContent>().FirstLetter.text = String.IsNullOrEmpty(userName) ? String.Empty : userName.Substring(0, 1);
        go.SetActive(true);

        // oddRow keeps alternating across every message for the life of the dialog, starting
        // false, so the first row gets colorEven.
        if (oddRow)
        {
            go.GetComponent<Text>().color = colorOdd;
            go.GetComponent<ChatContent>().firstNameImg.color = colorOdd;
        }
        else 
        {
            go.GetComponent<Text>().color = colorEven;
            go.GetComponent<ChatContent>().firstNameImg.color = colorEven;
        }
        oddRow = !oddRow;

        go.GetComponent<ChatContent>().ChatMessage.color = messageColor;
        go.GetComponent<ChatContent>().time.color = messageColor;

        // delayWork sets this again after a yield.
        messageContainer.transform.parent.parent.GetComponent<ScrollRect>().verticalScrollbar.value = 0;
        Animations.Instance.StartCoroutine(delayWork(go));

    }
    private System.Collections.IEnumerator delayWork(GameObject go)
    {
        yield return new WaitForSeconds(0);
        messageContainer.transform.parent.parent.GetComponent<ScrollRect>().verticalScrollbar.value = 0;
        if (deleteChat)
        {
            go.GetComponent<Text>().text = string.Empty;
            go.GetComponent<ChatContent>().time.text = string.Empty;
            go.GetComponent<ChatContent>().ChatMessage.text = string.Empty;
            go.GetComponent<ChatContent>().FirstLetter.text = string.Empty;
            go.GetComponent<ChatContent>().firstNameImg.gameObject.SetActive(false);
            deleteChat = false;
        }
        // The first child is hidden only when other rows exist and its Text is empty, for example
        // a row blanked through deleteChat.
        if (messageContainer.transform.childCount > 1)
        {
            if (messageContainer.transform.GetChild(0).GetComponent<Text>().text == string.Empty){
                messageContainer.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
