/*
 * Shows a tournament's details from an SFS object. Entry, level title, rebuy and bet go straight
 * into their text fields. The minimum chips needed for the next game and for the next level are
 * joined with a slash into one label.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class TournaDetailDialog : MonoBehaviour {

    public GameObject gamePlay;
    public Text entryText;
    public Text levelText;
    public Text rebuyText;
    public Text betText;
    public Text nextGameLevelChips;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void setData(ISFSObject data)
    {
        entryText.text = data.GetUtfString("TOURNAMENT_ENTRY");
        levelText.text = data.GetUtfString("TOURNAMENT_LEVEL_TITLE");
        rebuyText.text = data.GetUtfString("TOURNAMENT_LEVEL_REBUY");
        betText.text = data.GetUtfString("TOURNAMENT_LEVEL_BET");
        nextGameLevelChips.text = "Min Chips for next Game/Level  " + data.GetUtfString("TOURNAMENT_MIN_CHIPS_FOR_NEXT_GAME")  + "/" + data.GetUtfString("TOURNAMENT_MIN_CHIPS_FOR_NEXT_LEVEL");
    }
}
