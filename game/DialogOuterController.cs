/*
 * Holds the disconnect dialog object and opens it statically. Start stores the instance, and
 * showDisconnectDialog passes every argument to that object's DialogDisconnectView.openDialog,
 * returning the view, or null if Start has not yet run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;

public class DialogOuterController : MonoBehaviour
{
    public GameObject dialogDisconnect;
    public static DialogOuterController Instance;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static DialogDisconnectView showDisconnectDialog(UnityAction dialogCallback, string message = "Do you want to join Play Chip Table?", bool optionNo = false, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
    {
        if (Instance != null)
        {
            // Only the GameObject is stored, so the DialogDisconnectView component has to be
            // attached to it.
            DialogDisconnectView view = Instance.dialogDisconnect.GetComponent<DialogDisconnectView>();
            return view.openDialog(dialogCallback, message, optionNo, close, outSideClickable, dialogCallbackNo);
        }
        return null;

    }
}
