/*
 * Opens dialogs through static methods. Start stores the scene's instance in a private static
 * field, so the open methods need Start to have run first. One method forwards to the disconnect
 * view held by DialogOuterController. The others clone a prefab under this object's transform.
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

public class DialogController : MonoBehaviour
{
    public GameObject dialogDisconnect;
    public GameObject dialogGameGlobleInfo;
    public GameObject dialogSaveBetSplit;
    private static DialogController Instance;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Uses DialogOuterController's disconnect view, not this class's own dialogDisconnect field,
    /// and returns null when no outer controller has started yet.
    /// </summary>
    public static DialogDisconnectView showDisconnectDialog(UnityAction dialogCallback, string message = "Do you want to join Play Chip Table?", bool optionNo = false, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
    {

        if (DialogOuterController.Instance != null)
        {
            DialogDisconnectView view = DialogOuterController.Instance.dialogDisconnect.GetComponent<DialogDisconnectView>();
            return view.openDialog(dialogCallback, message, optionNo, close, outSideClickable, dialogCallbackNo);
        }
        return null;
        
    }

    public static GameObject openGameInfoDialog() {
        Transform parentTransform = Instance.gameObject.transform;
        // Each call clones the prefab anew, so repeated calls stack separate dialogs, and nothing
        // here closes or destroys the returned object.
        GameObject dialog = Instantiate(Instance.dialogGameGlobleInfo, parentTransform, false);
        dialog.transform.SetParent(parentTransform);
        dialog.SetActive(true);
        // The parent's x goes into x and the parent's y into z, with y fixed at 1.
        dialog.transform.localScale = new Vector3(parentTransform.localScale.x,1,parentTransform.localScale.y);
        return dialog;

    }

    public static GameObject openSaveBetSplitDialog()
    {
        Transform parentTransform = Instance.gameObject.transform;
        // Same clone-and-activate steps as openGameInfoDialog, using the dialogSaveBetSplit
        // prefab.
        GameObject dialog = Instantiate(Instance.dialogSaveBetSplit, parentTransform, false);
        dialog.transform.SetParent(parentTransform);
        dialog.SetActive(true);
        dialog.transform.localScale = new Vector3(parentTransform.localScale.x, 1, parentTransform.localScale.y);
        return dialog;
    }
}
