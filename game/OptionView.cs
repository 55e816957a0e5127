/*
 * Holds a player's table options (auto drop, drop-and-go and do-not-deal-next-game) in one
 * SFSObject of "0"/"1" strings built in Start, and sends the whole object to
 * GameBoardController.updateTableSetting whenever any option changes. Drop-and-go, do-not-deal and
 * None are exclusive choices in a BetterToggleGroup, while auto drop is a separate toggle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
public class OptionView : MonoBehaviour
{
	public Toggle autoDrop;
	public Toggle doNotDeal;
	public Toggle none;
	public GameObject drop;
	public GameObject dropGameToggle;
	public GameObject gamePlay;
	public GameObject dropNGo;
	GameBoardController gameController;
	ISFSObject data;
	void Start()
	{
		gameController=gamePlay.GetComponent<GameBoardController>();
		data = new SFSObject();
		data.PutUtfString("DROP_AND_GO", "0");
		data.PutUtfString("IS_AUTO_DROP", "0");
		data.PutUtfString("DO_NOT_DEAL_NEXT_GAME", "0");
		BetterToggleGroup betterToggleGroup = dropGameToggle.GetComponent<BetterToggleGroup>();
		betterToggleGroup.OnChange += dropGameToggler;
		autoDrop.onValueChanged.AddListener(autoDropChange);
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Needs Start to have run so gameController is set; when enabled, the auto-drop toggle takes
	/// the place of the drop control.
	/// </summary>
	public void autoDropEnable(Boolean enable)
	{
		autoDrop.gameObject.SetActive(enable);
		drop.SetActive(!enable);
        Debug.Log("gameController=" + gameController + "   GameRecord=" + gameController);
        // Sub types containing "BT" hide all three controls; "101" and "201" keep the drop
        // controls but hide do-not-deal.
        if (gameController.getGameRecord().gameSubType.Contains("BT"))
        {
            autoDrop.gameObject.SetActive(false);
            drop.SetActive(false);
            doNotDeal.gameObject.SetActive(false);
        }
        else if (gameController.getGameRecord().gameSubType.Equals("101") || gameController.getGameRecord().gameSubType.Equals("201"))
        {
            doNotDeal.gameObject.SetActive(false);
        }
	}

	void dropGameToggler(Toggle newActive)
	{
		if (data!=null && newActive != null)
		{
			// The chosen toggle's name sets both flags at once, so choosing None sends both as
			// "0".
			data.PutUtfString("DROP_AND_GO", newActive.name=="DropNGo" ? "1" : "0");
			data.PutUtfString("DO_NOT_DEAL_NEXT_GAME", newActive.name == "NotDealNextGame" ? "1" : "0");
			// None hides itself once chosen and comes back unchecked when another choice is made.
			if (newActive.name=="None")
			{
				newActive.gameObject.SetActive(false);
			}
			else
			{
				none.gameObject.SetActive(true);
				none.isOn = false;
			}
			gameController.updateTableSetting(data);
		}
	}

	public void autoDropChange(Boolean check)
	{
		if (data != null)
		{
			data.PutUtfString("IS_AUTO_DROP", check ? "1" : "0");
			gameController.updateTableSetting(data);
		}
	}

	public void showDropNGo(Boolean enable)
	{
			dropNGo.SetActive(enable);
	}

	public void resetOptions()
	{
		none.isOn = true;
	}

	public void showMenus(Boolean enable)
	{
		dropGameToggle.SetActive(enable);
	}
}
