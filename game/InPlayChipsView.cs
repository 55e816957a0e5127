/*
 * Requests in-play chip totals when the pointer enters and shows them as tooltip text on two
 * views. After a request is sent, further hovers are ignored for 30 seconds. The reply arrives
 * through a ServerManager event that Start subscribes to and OnDestroy leaves.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InPlayChipsView : MonoBehaviour,IPointerEnterHandler {

    public GameObject playChips, realChips;
    bool requestEnable;

    // Use this for initialization
    void Start()
    {
        ServerManager.InPLayChipsEventer += inPLayChipsEvent;
        requestEnable = true;
    }

    // Update is called once per frame
    void Update () {
		
	}

    void OnDestroy()
    {
        ServerManager.InPLayChipsEventer -= inPLayChipsEvent;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
        if (requestEnable) {

            ServerManager.Instance.getInPlayChipsRequest();
            requestEnable = false;
            StartCoroutine(timer());
        }
    }

    public void inPLayChipsEvent(ISFSObject param)
    {
        // Both objects need a ToolTipView; the new text shows on their next hover, since that
        // component copies it on pointer enter.
        playChips.GetComponent<ToolTipView>().toolTipText = "In Play " + param.GetUtfString("IN_PLAY_PLAY_CHIPS");
        realChips.GetComponent<ToolTipView>().toolTipText = "In Play " +  param.GetUtfString("IN_PLAY_REAL_CHIPS");
    }

    IEnumerator timer()
    {
        yield return new WaitForSeconds(30);
        requestEnable = true;
    }

}
