/*
 * Links the child buttons of this object into a circular carousel and keeps only the centred one
 * usable. On enable it reads every child's Button and ListBox and fills the ListPositionCtrl's
 * listBoxes array in child order. It chains the boxes into a ring through lastListBox and
 * nextListBox, then attaches click listeners and sets CanUpdate. Update stays idle until CanUpdate
 * is set, and OnDisable clears it again. Each frame, a button whose local x is near zero is
 * enabled. When it first becomes enabled, its game-type card controls are switched on and
 * LobbyContoller loads that type's tables. Every other button and its card controls are switched
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPositions : MonoBehaviour
{
    public Button[] buttons;
    public bool CanUpdate;

    void OnEnable()
    {
        // Every child must carry both a Button and a ListBox, and the same object must hold a
        // ListPositionCtrl; the array is rebuilt on each enable, so the child count may change
        // between enables.
        int length = this.transform.childCount;
        this.buttons = new Button[length];
        ListBox currentBox = new ListBox();
        this.transform.GetComponent<ListPositionCtrl>().listBoxes = new ListBox[length];
        for (int x = 0; x < length; ++x)
        {
            this.buttons[x] = this.transform.GetChild(x).GetComponent<Button>();
            currentBox = this.buttons[x].GetComponent<ListBox>();
            this.transform.GetComponent<ListPositionCtrl>().listBoxes[x] = currentBox;
            currentBox.listBoxID = x;
            // Ring wrap at both ends: with 3 children, box 0's lastListBox is box 2 and box 2's
            // nextListBox is box 0, so scrolling never runs off an end.
            if (x == 0)
            {
                currentBox.lastListBox = this.transform.GetChild(length - 1).GetComponent<ListBox>();
            }
            else
            {
                currentBox.lastListBox = this.buttons[x - 1].GetComponent<ListBox>();
            }
            if (x == length - 1)
            {
                currentBox.nextListBox = this.buttons[0].GetComponent<ListBox>();
            }
            else
            {
                currentBox.nextListBox = this.transform.GetChild(x + 1).GetComponent<ListBox>();
            }
        }
        StartButtonListner();
    }

    private void StartButtonListner()
    {
        foreach (Button currentButton in this.buttons)
        {
            // Each foreach iteration captures its own currentButton, so each listener logs the
            // position of the button it was added to.
            currentButton.onClick.AddListener(() => { print(currentButton.GetComponent<RectTransform>().localPosition); });
        }
        CanUpdate = true;
    }

    private void Update()
    {
        if (CanUpdate == true)
        {
            foreach (Button currentButton in this.buttons)
            {
                // The centre window is -50 < x <= 50: x = 50 counts as centred, x = -50 does not.
                if (currentButton.GetComponent<RectTransform>().localPosition.x <= 50 && currentButton.GetComponent<RectTransform>().localPosition.x > -50)
                {
                    // Acting only when the button was not yet interactable makes onClickGetList
                    // run once per arrival at the centre, not on every frame it stays there.
                    if (currentButton.interactable != true)
                    {
                        currentButton.interactable = true;
                        if(currentButton.transform.GetComponent<GameTypeAttributes>()){
                            currentButton.transform.GetComponent<GameTypeAttributes>().JoinBtn.interactable = true;
                            currentButton.transform.GetComponent<GameTypeAttributes>().plus.interactable = true;
                            currentButton.transform.GetComponent<GameTypeAttributes>().minus.interactable = true;
                            currentButton.transform.GetComponent<GameTypeAttributes>().player_2.interactable = true;
                            currentButton.transform.GetComponent<GameTypeAttributes>().player_6.interactable = true;
                            // The card's own name field, not the GameObject name, is passed as the
                            // game-type key that LobbyContoller matches against.
                            LobbyContoller.ins.onClickGetList(currentButton.transform.GetComponent<GameTypeAttributes>().name,currentButton.gameObject);
                            LobbyContoller.ins.i = -1;
                        }
                    }
                    continue;
                }
                else
                {
                    // Off-centre buttons are disabled on every frame, with no transition check, so
                    // re-centring is what turns their controls back on.
                    if(currentButton.transform.GetComponent<GameTypeAttributes>()){
                        currentButton.transform.GetComponent<GameTypeAttributes>().JoinBtn.interactable = false;
                        currentButton.transform.GetComponent<GameTypeAttributes>().plus.interactable = false;
                        currentButton.transform.GetComponent<GameTypeAttributes>().minus.interactable = false;
                        currentButton.transform.GetComponent<GameTypeAttributes>().player_2.interactable = false;
                        currentButton.transform.GetComponent<GameTypeAttributes>().player_6.interactable = false;
                    }
                    currentButton.interactable = false;
                    continue;
                }
            } 
        }
    }

    private void OnDisable()
    {
        CanUpdate = false;
    }
}
