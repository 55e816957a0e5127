/*
 * Sends a problem report, made of the chosen issue category and the typed comment, through the
 * table's GameBoardController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class ReportProblemView : MonoBehaviour
{

	public GameObject gamePlay;
	public InputField comment;
	private GameBoardController gbc;
	private List<string> list = new List<string>() { "Payment", "Gaming", "Redeem", "Other" };
	public Dropdown issuesDropDown;
	/// <summary>
	/// Stays 0, meaning "Payment", until dropDownIndexChange is called.
	/// </summary>
	private int selecetedIndex;
	// Use this for initialization
	void Start()
	{
		gbc = gamePlay.GetComponent<GameBoardController>();
		// send picks the category by the dropdown index, so the option order must match list.
		issuesDropDown.AddOptions(list);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void send()
	{
		gbc.dialogGames.hideAllDialog();
		ISFSObject inputObj = new SFSObject();
		inputObj.PutUtfString("REPORT_ISSUE", list[selecetedIndex]);
		inputObj.PutUtfString("REPORT_MESSAGE", comment.text);
		gbc.reportProblem(inputObj);
		comment.text = string.Empty;
	}

	public void dropDownIndexChange(int index)
	{
		selecetedIndex = index;
	}

}
