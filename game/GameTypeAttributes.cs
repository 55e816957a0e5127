/*
 * Holds one game-type card's UI and forwards its button presses to LobbyContoller. Start writes
 * default player counts, hides the 6-player tick, and attaches the plus, minus and join listeners.
 * It attaches the 2- and 6-player listeners only when those buttons exist. Every listener first
 * disables the parent ListPositionCtrl for one second, then calls the matching LobbyContoller
 * method. tick2 and tick6 switch which player-count checkmark is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeAttributes : MonoBehaviour
{
    public Text maxPlayers, joinedPlayers, betAmount;
    /// <summary>
    /// This field hides the inherited Object.name; CheckPositions passes this value to
    /// onClickGetList as the game-type key.
    /// </summary>
    public string name;
    public Button JoinBtn, plus, minus, player_2, player_6;
    public GameObject check_2, check_6, backButton;
    public List<GameObject> ActiveInactive;
    public Text notAvailableText;

    bool canChangeList = false;
    // Use this for initialization
    void Start()
    {

        if (maxPlayers && joinedPlayers)
        {
            maxPlayers.text = "6";
            joinedPlayers.text = "2";
        }
        if (check_6)
        {
            check_6.SetActive(false);
        }
        // plus, minus and JoinBtn are used without a null check, unlike player_2 and player_6, so
        // every card needs all three assigned.
        plus.onClick.AddListener(() =>
        {
            StartCoroutine(onOffListPosctrl());
            LobbyContoller.ins.onPlusButton();
        });
        minus.onClick.AddListener(() =>
        {
            StartCoroutine(onOffListPosctrl());
            LobbyContoller.ins.onMinusButton();
        });
        JoinBtn.onClick.AddListener(() =>
        {
            StartCoroutine(onOffListPosctrl());
            LobbyContoller.ins.onJoinButton();
        });
        if (player_2)
        {
            player_2.onClick.AddListener(() =>
            {
                StartCoroutine(onOffListPosctrl());
                LobbyContoller.ins.changeListto2();
            });
        }
        if (player_6)
        {
            player_6.onClick.AddListener(() =>
            {
                StartCoroutine(onOffListPosctrl());
                LobbyContoller.ins.changeListto6();
            });
        }
    }
    public void tick2()
    {
        check_2.SetActive(true);
        check_6.SetActive(false);
    }
    public void tick6()
    {
        check_2.SetActive(false);
        check_6.SetActive(true);
    }
    /// <summary>
    /// Re-reads the parent controller after the wait, so it is re-enabled even if the hierarchy
    /// lookup changes; overlapping clicks each start their own one-second timer.
    /// </summary>
    IEnumerator onOffListPosctrl()
    {
        GetComponentInParent<ListPositionCtrl>().enabled = false;
        yield return new WaitForSeconds(1f);
        GetComponentInParent<ListPositionCtrl>().enabled = true;
    }

}
