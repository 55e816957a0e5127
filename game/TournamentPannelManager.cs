/*
 * Runs a tabbed panel where six buttons each map to one content object, and clicking a button
 * shows only that object and marks its button with the selected sprite. Start wires each button's
 * click to its open method, then opens the details tab as the default. Every open method keeps the
 * same order: set all button sprites to the deselected one, set its own button to the selected
 * one, hide all content, then show its own object. The open methods are public, so other code can
 * also call them directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentPannelManager : MonoBehaviour
{
    public Button detailsBtn;
    public Button schedluleBtn;
    public Button leaderBoardBtn;
    public Button tablesBtn;
    public Button prizesBtn;
    public Button startsInBtn;
    public GameObject _details;
    public GameObject _scehdule;
    public GameObject _leaderBoard;
    public GameObject _tables;
    public GameObject _prizes;
    public GameObject _startsIn;
    public Sprite selectImg;
    public Sprite deSelectImg;

    // Start is called before the first frame update
    void Start()
    {
        detailsBtn.onClick.AddListener(() => { openDetails(); });
        schedluleBtn.onClick.AddListener(() => { openSchedule(); });
        leaderBoardBtn.onClick.AddListener(() => { openLeaderBoard(); });
        tablesBtn.onClick.AddListener(() => { openTables(); });
        prizesBtn.onClick.AddListener(() => { openPrizes(); });
        startsInBtn.onClick.AddListener(() => { openStartsIn(); });
        resetContent();
        openDetails();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void openDetails()
    {
        // Resetting all sprites first leaves exactly one highlighted button; setting this one
        // before the reset would undo it.
        resetSprites();
        detailsBtn.image.sprite= selectImg;
        resetContent();
        _details.SetActive(true);
    }

    public void openSchedule()
    {
        resetSprites();
        schedluleBtn.image.sprite = selectImg;
        resetContent();
        _scehdule.SetActive(true);
    }

    public void openLeaderBoard()
    {
        resetSprites();
        leaderBoardBtn.image.sprite = selectImg;
        resetContent();
        _leaderBoard.SetActive(true);
    }

    public void openTables()
    {
        resetSprites();
        tablesBtn.image.sprite = selectImg;
        resetContent();
        _tables.SetActive(true);
    }

    public void openPrizes()
    {
        resetSprites();
        prizesBtn.image.sprite = selectImg;
        resetContent();
        _prizes.SetActive(true);
    }

    public void openStartsIn()
    {
        resetSprites();
        startsInBtn.image.sprite = selectImg;
        resetContent();
        _startsIn.SetActive(true);

    }

    /// <summary>
    /// Sets all six buttons to the deselected sprite.
    /// </summary>
    public void resetSprites()
    {
        detailsBtn.image.sprite = deSelectImg;
        schedluleBtn.image.sprite = deSelectImg;
        leaderBoardBtn.image.sprite = deSelectImg;
        tablesBtn.image.sprite = deSelectImg;
        prizesBtn.image.sprite = deSelectImg;
        startsInBtn.image.sprite = deSelectImg;
    }

    /// <summary>
    /// Hides all six content objects; each open method calls this before activating its own, so
    /// exactly one stays visible.
    /// </summary>
    private void resetContent()
    {
        _details.SetActive(false);
        _scehdule.SetActive(false);
        _leaderBoard.SetActive(false);
        _startsIn.SetActive(false);
        _tables.SetActive(false);
        _prizes.SetActive(false);
    }

}
