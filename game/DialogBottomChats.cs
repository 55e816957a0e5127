/*
 * Keeps at most one of four bottom dialog panels visible: each open method first deactivates all
 * four through hideAllDialog, then activates only its own panel.
 */
using UnityEngine;

public class DialogBottomChats : MonoBehaviour
{
	public GameObject dialogChat;

	public GameObject dialogTableMessage;

	public GameObject dialogDiscard;

	public GameObject dialogTournaDetail;

	private GameBoardController controller;

	private void Start()
	{
		controller = GetComponent<GameBoardController>();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Each of the four panel fields must be assigned, since one that is missing throws and leaves
	/// any later panels unhidden.
	/// </summary>
	public void hideAllDialog()
	{
		dialogChat.SetActive(false);
		dialogTableMessage.SetActive(false);
		dialogDiscard.SetActive(false);
		dialogTournaDetail.SetActive(false);
	}

	/// <summary>
	/// Works like openChatDialog but also returns the chat panel to the caller.
	/// </summary>
	public GameObject openChatDialogs()
	{
		hideAllDialog();
		dialogChat.SetActive(true);
		return dialogChat;
	}

	public void openChatDialog()
	{
		hideAllDialog();
		dialogChat.SetActive(true);
	}

	public void openTableMessageDialog()
	{
		hideAllDialog();
		dialogTableMessage.SetActive(true);
	}

	public void openDiscardDialog()
	{
		hideAllDialog();
		dialogDiscard.SetActive(true);
	}

	public void openTournaDetailDialog()
	{
		hideAllDialog();
		dialogTournaDetail.SetActive(true);
	}
}
