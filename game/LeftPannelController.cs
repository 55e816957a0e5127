/*
 * Runs a three-tab side panel for discards, last hand and history. Each click handler marks its
 * tab selected with the stored text colour and sprite, and marks the other two unselected. It then
 * shows that tab's content object and hides the others. The last-hand and history handlers also
 * ask GameBoardView to load their data. ins points at the instance that woke last.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeftPannelController : MonoBehaviour
{
    public static LeftPannelController ins;
    public GameBoardView view;

    public Button discardBtn, lastHandBtn, historyBtn;
    public Color selectedTextColor, unSelectedTextColor;
    public Sprite selectedBtnSprite, unSelectedBtnSprite;
    public Text discardText, historyText, lasthandText;
    public GameObject _history, _lastHand, _discards;
    public GameObject dialogueResultMain;

    private void Awake()
    {
        ins = this;
    }
    // Use this for initialization
    void Start()
    {
        // The selected and unselected styles are copied from the scene's starting state. The
        // discard button and text must therefore begin looking selected, and the last-hand button
        // and history text must begin looking unselected, before Start runs.
        selectedBtnSprite = discardBtn.GetComponent<Image>().sprite;
        unSelectedBtnSprite = lastHandBtn.GetComponent<Image>().sprite;
        selectedTextColor = discardText.color;
        unSelectedTextColor = historyText.color;

    }

    // Update is called once per frame
    void Update()
    {

    }
    //text colors
    public void onDiscardClick()
    {
        // Discard is the only tab that loads nothing from the view; it just shows the _discards
        // object.
        discardText.color = selectedTextColor;            
        historyText.color = unSelectedTextColor;
        lasthandText.color = unSelectedTextColor;

        discardBtn.GetComponent<Image>().sprite = selectedBtnSprite;            
        lastHandBtn.GetComponent<Image>().sprite = unSelectedBtnSprite;
        historyBtn.GetComponent<Image>().sprite = unSelectedBtnSprite;
        _lastHand.SetActive(false);
        _history.SetActive(false);
        _discards.SetActive(true);
    }
    public void onLastHandClick()
    {
        lasthandText.color = selectedTextColor;
        historyText.color = unSelectedTextColor;
        discardText.color = unSelectedTextColor;

        lastHandBtn.GetComponent<Image>().sprite = selectedBtnSprite;
        discardBtn.GetComponent<Image>().sprite = unSelectedBtnSprite; 
        historyBtn.GetComponent<Image>().sprite = unSelectedBtnSprite;
        _lastHand.SetActive(true);
        _history.SetActive(false);
        _discards.SetActive(false);
        // The view call comes after the panel is activated, so whatever it fills is already
        // visible.
        view.getLastHand();
    }

    public void onHistoryClick()
    {
        historyText.color = selectedTextColor;            
        discardText.color = unSelectedTextColor;   
        lasthandText.color = unSelectedTextColor;

        historyBtn.GetComponent<Image>().sprite = selectedBtnSprite;            
        lastHandBtn.GetComponent<Image>().sprite = unSelectedBtnSprite; 
        discardBtn.GetComponent<Image>().sprite = unSelectedBtnSprite;
        _lastHand.SetActive(false);
        _history.SetActive(true);
        _discards.SetActive(false);
        // As with last hand, history content is requested each time the tab is chosen, not cached
        // here.
        view.getHistory();
    }
}
