/*
 * Shows a choice dialog for a game round and returns the player's answer to the server. setData
 * stores the server payload and picks the starting SAVE_SPLIT_FLAG, setGameRecord supplies the
 * game type, and update() builds the three tables of player rows from that payload. Picking an
 * option toggle runs tableChange, which shows one table and replaces the flag. confirm sends OK
 * and skip sends CANCEL, both with the current flag. The timer coroutine counts down and then
 * destroys the dialog, so setData and setGameRecord must run before confirm, skip or a toggle
 * change.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class SaveBetSplitView : MonoBehaviour
{
    
    public Text titleText;
    public Text messageText;
    public Text infoText;
    public Text timerText;
    public GameObject optionButtons;
    public GameObject saveBetTable;
    public GameObject splitBetTable;
    public GameObject okForAnythingTable;
    public BetterToggleGroup optionsButtonGroup;
    public GameObject splitTableContainer;
    public GameObject saveTableContainer;
    public GameObject okAnythingTableContainer;
    public GameObject splitSaveRow;
    public GameObject okAnythingRow;
    public Button confirmButton;
    public Button skipNContinue;

    /// <summary>
    /// Server payload; confirm, skip, tableChange and the makeRows methods all read their keys from
    /// it.
    /// </summary>
    ISFSObject data;

    GameRecord gr;
    /// <summary>
    /// Flag sent as SAVE_SPLIT_FLAG. setData sets it first and each recognised toggle change
    /// overwrites it.
    /// </summary>
    string saveSplitFlag;

    void Start()
    {
        // Every toggle change in the option group is routed to tableChange.
        optionsButtonGroup.OnChange += tableChange;
        // The save table starts visible, which matches the SAVE_BET flag that setData picks when
        // the payload offers SAVE_SPLIT.
        saveBetTable.SetActive(true);
    }

    void Update()
    {
    }

    public void close()
    {

        Destroy(this.gameObject);
    }

    public void setTitle(string title)
    {

        this.titleText.text = title;
    }

    public void setMessage(string message)
    {
        this.messageText.text = message;
    }
    public void setRequestInfo(string info)
        
    {
        this.infoText.text = info;
    }

    public void skip()
    {

        // Unity defers Destroy to the end of the frame, so the request below is still built and
        // sent after close().
        close();
        ISFSObject obj = new SFSObject();
        obj.PutUtfString("GAME_TYPE", this.gr.gameType);
        obj.PutUtfString("ROOM_NAME", data.GetUtfString("ROOM_NAME"));
        obj.PutUtfString("GAME_UNIQUE_ID", data.GetUtfString("GAME_UNIQUE_ID"));
        obj.PutUtfString("SAVE_SPLIT_FLAG", this.saveSplitFlag);
        // CANCEL is the only difference from the payload that confirm sends, which uses OK.
        obj.PutUtfString("PLAYER_CHOICE", Constants.PlayerChoice.CANCEL);
        ServerManager.Instance.saveBetAndSplitChoiceRequest(obj);
    }

    public void optionButtonsEnable(bool enable)
    {

        this.optionButtons.SetActive(enable);
    }

    public void confirm()
    {
        ISFSObject obj = new SFSObject();
        obj.PutUtfString("GAME_TYPE", this.gr.gameType);
        obj.PutUtfString("ROOM_NAME", data.GetUtfString("ROOM_NAME"));
        obj.PutUtfString("GAME_UNIQUE_ID", data.GetUtfString("GAME_UNIQUE_ID"));
        obj.PutUtfString("SAVE_SPLIT_FLAG", this.saveSplitFlag);
        obj.PutUtfString("PLAYER_CHOICE", Constants.PlayerChoice.OK);
        ServerManager.Instance.saveBetAndSplitChoiceRequest(obj);
        // Both buttons are disabled after sending, so the player cannot send a second answer. The
        // dialog stays open until the timer or another caller closes it.
        this.confirmButton.interactable = false;
        this.skipNContinue.interactable = false;

    }


    public void setData(ISFSObject param)
    {
        this.data = param;
        // SAVE_SPLIT means both options are offered, so saving is the default. Any other value is
        // kept as the flag unchanged.
        if(data.GetUtfString("SAVE_SPLIT_FLAG") == Constants.SaveSplitFlag.SAVE_SPLIT)
        {
            saveSplitFlag = Constants.SaveSplitFlag.SAVE_BET;
        }
        else
        {
            saveSplitFlag = data.GetUtfString("SAVE_SPLIT_FLAG") ;
        }
    }


    public ISFSObject getData()
    {
        return this.data;
    }

    public void setGameRecord (GameRecord gr)
    {
        this.gr = gr;
    }

    private void hideTables ()
    {
        this.saveBetTable.SetActive(false);
        this.splitBetTable.SetActive(false);
        this.okForAnythingTable.SetActive(false);
    }

    public void tableChange(Toggle newActive)
    {
     
        // A null toggle leaves the visible table and the flag as they were.
        if (newActive == null)
            return;
       
        hideTables();

        // Options are matched by GameObject name. A toggle with any other name hides all tables
        // and keeps the previous flag.
        if (newActive.name == "SaveBet")
        {
            this.saveBetTable.SetActive(true);
            saveSplitFlag = Constants.SaveSplitFlag.SAVE_BET;
            // The text is built by concatenation, so an absent REMAINING_POOL_PRIZE leaves the
            // message ending after "amount ".
            setMessage("Game will continue for remaining prize amount " + data.GetUtfString("REMAINING_POOL_PRIZE"));
        } else if(newActive.name == "Split")
        {
            this.splitBetTable.SetActive(true);
            this.saveSplitFlag = Constants.SaveSplitFlag.MANUAL_SPLIT;
            setMessage(string.Empty);
        } else if (newActive.name == "OkForAnyThing")
        {
            this.okForAnythingTable.SetActive(true);
            this.saveSplitFlag = Constants.SaveSplitFlag.OK_FOR_ANY_THING;
            setMessage(string.Empty);
        }
    }


    /// <summary>
    /// Coroutine that shows one count per second. For example, sec = 3 shows 3, 2 and 1, then
    /// closes about three seconds later. If sec is 0 or less, it closes at once.
    /// </summary>
    public IEnumerator timer(int sec)
    {
        int seconds = sec;
        while (seconds > 0)
        {
            // The text becomes null once the dialog is destroyed, and the coroutine then stops
            // without calling close again.
            if (timerText == null)
            {
                yield break;
            }
            timerText.text = seconds + " seconds remainings";
            seconds--;
            yield return new WaitForSeconds(1f);

        }
        // Unity's overloaded equality makes a destroyed component compare equal to null, which
        // avoids a second Destroy.
        if (this != null)
            close();
    }

    /// <summary>
    /// Only changes which table is visible; saveSplitFlag keeps its current value.
    /// </summary>
    public void enableSplitTable(bool enable)
    {
        hideTables();
        this.splitBetTable.SetActive(true);
    }

    public void enableSaveBetTable(bool enable)
    {
        
        hideTables();
        this.saveBetTable.SetActive(true);
    }

    /// <summary>
    /// Returns without touching existing rows if the container, the payload or SPLIT_DATA is
    /// missing. Otherwise it clears the container and adds one row per record.
    /// </summary>
    public void makeRowsSplit()
    {
        if (splitTableContainer == null)
        {
            return;
        }
        if (this.data == null)
        {
            return;
        }

        ISFSArray dataArray = this.data.GetSFSArray("SPLIT_DATA");
        if (dataArray == null)
        {
            return;
        }

        GameUtil.Clear(splitTableContainer.transform);

        for (int i = 0; i < dataArray.Count; i++)
        {
            ISFSObject record = dataArray.GetSFSObject(i);

            // The splitSaveRow template is shared by the split and save tables, because both show
            // the same four columns.
            GameObject row = GameObject.Instantiate(this.splitSaveRow, splitTableContainer.transform.position, splitTableContainer.transform.rotation);
            row.transform.SetParent(splitTableContainer.transform);
            row.SetActive(true);
            // The row's x scale copies the container's x, its y scale is 1, and its z scale copies
            // the container's y.
            row.transform.localScale = new Vector3(splitTableContainer.transform.localScale.x, 1.0f, splitTableContainer.transform.localScale.y);
            setValueForSaveSplitRow(row, record);
            
        }
    }

    public void makeRowsSave()
    {
        if (saveTableContainer == null)
        {
            return;
        }
        if (this.data == null)
        {
            return;
        }

        // Uses the same missing-data rules as makeRowsSplit, but reads SAVE_BET_DATA.
        ISFSArray dataArray = this.data.GetSFSArray("SAVE_BET_DATA");
        if (dataArray == null)
        {
            return;
        }

        GameUtil.Clear(saveTableContainer.transform);

        for (int i = 0; i < dataArray.Count; i++)
        {
            ISFSObject record = dataArray.GetSFSObject(i);

            GameObject row = GameObject.Instantiate(this.splitSaveRow, saveTableContainer.transform.position, saveTableContainer.transform.rotation);
            row.transform.SetParent(saveTableContainer.transform);
            row.SetActive(true);
            row.transform.localScale = new Vector3(saveTableContainer.transform.localScale.x, 1.0f, saveTableContainer.transform.localScale.y);
            setValueForSaveSplitRow(row, record);

        }
    }

    public void makeRowsOkForAnything()
    {
        if (okAnythingTableContainer == null)
        {
            return;
        }
        if (this.data == null)
        {
            return;
        }

        // Reads the OK_FOR_ANY_THING array into rows made from the okAnythingRow template.
        ISFSArray dataArray = this.data.GetSFSArray("OK_FOR_ANY_THING");
        if (dataArray == null)
        {
            return;
        }

        GameUtil.Clear(okAnythingTableContainer.transform);

        for (int i = 0; i < dataArray.Count; i++)
        {
            ISFSObject record = dataArray.GetSFSObject(i);

            GameObject row = GameObject.Instantiate(this.okAnythingRow, okAnythingTableContainer.transform.position, okAnythingTableContainer.transform.rotation);
            row.transform.SetParent(okAnythingTableContainer.transform);
            row.SetActive(true);
            row.transform.localScale = new Vector3(okAnythingTableContainer.transform.localScale.x, 1.0f, okAnythingTableContainer.transform.localScale.y);
            setValueOkAnythingRow(row, record);

        }
    }


    /// <summary>
    /// Each named child (UserId, NewScore, SaveAmount, PlayerChoice) must exist in the row and have
    /// a Text on its first child. Each column is filled from one string field of the record.
    /// </summary>
    public void setValueForSaveSplitRow(GameObject go, ISFSObject record)
    {
        GameObject containerUserId = GameUtil.findGameObject(go, "UserId");
        containerUserId.transform.GetChild(0).GetComponent<Text>().text = record.GetUtfString("USER_NAME");

        GameObject containerTotalScore = GameUtil.findGameObject(go, "NewScore");
        containerTotalScore.transform.GetChild(0).GetComponent<Text>().text = record.GetUtfString("PLAYER_TOTAL_SCORE");

        GameObject containerSaveAmount = GameUtil.findGameObject(go, "SaveAmount");
        containerSaveAmount.transform.GetChild(0).GetComponent<Text>().text = record.GetUtfString("WINING_PRIZE");

        GameObject containerChoice = GameUtil.findGameObject(go, "PlayerChoice");
        containerChoice.transform.GetChild(0).GetComponent<Text>().text = record.GetUtfString("PLAYER_CHOICE");

    }

    /// <summary>
    /// Fills only the user and choice columns; this row layout has no score or amount cells.
    /// </summary>
    public void setValueOkAnythingRow(GameObject go, ISFSObject record)
    {
        GameObject containerUserId = GameUtil.findGameObject(go, "UserId");
        containerUserId.transform.GetChild(0).GetComponent<Text>().text = record.GetUtfString("USER_NAME");

        GameObject containerChoice = GameUtil.findGameObject(go, "PlayerChoice");
        containerChoice.transform.GetChild(0).GetComponent<Text>().text = record.GetUtfString("PLAYER_CHOICE");

    }

    /// <summary>
    /// Unity does not call this lowercase method; callers must invoke it after setData. It rebuilds
    /// the three tables in a fixed order.
    /// </summary>
    public void update()
    {
        makeRowsSplit();
        makeRowsSave();
        makeRowsOkForAnything();
    }
}
