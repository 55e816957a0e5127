/*
 * Fills the history dialog from a server object. It shows GAME_NET_CHIPS, clears the container
 * through GameUtil.Clear, and then builds one row per GAME_HISTORY_LIST entry. Each row's text
 * fields are found by child name through GameUtil.findGameObject and filled with a 1-based serial
 * number, game id, result, count and total chips. Every second row is tinted.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class DialogHistoryView : MonoBehaviour
{
    #region Inspector 
    public GameObject historyRowPref;
    public GameObject container;

    public Text netValue;
    #endregion
    private bool oddRow;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void loadHistory(ISFSObject data)
    {
        netValue.text = data.GetUtfString("GAME_NET_CHIPS");
        GameUtil.Clear(container.transform);

        var hitoryList = data.GetSFSArray("GAME_HISTORY_LIST");
        oddRow = false;

        for (int i = 0; i < hitoryList.Size(); i++)
        {
            var row = hitoryList.GetSFSObject(i);
            GameObject clone = null;
            clone = Instantiate(historyRowPref, container.transform.position, container.transform.rotation) as GameObject;
            clone.transform.SetParent(container.transform);
            clone.SetActive(true);
            clone.transform.localScale = new Vector3(container.transform.localScale.x, 1f, container.transform.localScale.y);
            clone.SetActive(true);
            // The serial number is the row's position plus one, not a value from the server.
            GameUtil.findGameObject(clone, "Sno").GetComponent<Text>().text = string.Empty + (i + 1);
            GameUtil.findGameObject(clone, "GameId").GetComponent<Text>().text = row.GetUtfString("GAME_UNIQUE_ID");
            GameUtil.findGameObject(clone, "Result").GetComponent<Text>().text = row.GetUtfString("RESULT_TEXT");
            GameUtil.findGameObject(clone, "Count").GetComponent<Text>().text = row.GetUtfString("GAME_COUNT");
            GameUtil.findGameObject(clone, "TotalChips").GetComponent<Text>().text = row.GetUtfString("GAME_TOTAL_CHIPS");

            // Each load starts unshaded. Only odd rows are tinted; the rest keep the prefab colour.
            if (oddRow)
            {
                Color color = clone.GetComponent<Image>().color;
                // The colour read above is replaced by a fixed RGBA colour with alpha 0.3.
                color = new Color(0.914f, 1f, 0.831f, 0.3f);
                clone.GetComponent<Image>().color = color;
            }
            oddRow = !oddRow;
        }
    }
}
