/*
 * Drives a yes/no confirmation panel. Start wires the Yes and No buttons, found under a child
 * named Buttons, to whichever callbacks the fields hold at click time, so each openDialog call can
 * swap callbacks without adding listeners again. openDialog sets the message, disables Yes, shows
 * No and Close as asked and activates the panel. The static hide and interactable helpers then act
 * on the instance recorded in Start, and Yes stays disabled until interactable(true) is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine.Events;

public class DialogDisconnectView : MonoBehaviour
{
    private GameObject closeButton;
    private GameObject msg;
    public Text title;
    public Text message;
    private Button btnYes;
    public UnityAction dialogCallback;
    public UnityAction dialogCallbackNo;
    public Text temp;
    private static DialogDisconnectView Instance;
    void Start()

    {
        GameObject yes = GameUtil.findChildGameObject(GameUtil.findChildGameObject(this.gameObject, "Buttons"), "Yes");
        btnYes = yes.GetComponent<Button>();
        btnYes.onClick.AddListener(() =>
        {
            // The field is read at click time, so later SetupDelegateCallback calls take effect,
            // and a null callback makes the click do nothing.
            if (dialogCallback != null)
            {
                dialogCallback();
            }
        });

        GameObject no = GameUtil.findChildGameObject(GameUtil.findChildGameObject(this.gameObject, "Buttons"), "No");
        Button btnNo = no.GetComponent<Button>();
        btnNo.onClick.AddListener(() =>
        {
            if (dialogCallbackNo != null)
            {
                dialogCallbackNo();
            }
        });
        // Only the most recently started view is reachable through the static helpers.
        Instance = this;
    }

    public void SetupDelegateCallback(UnityAction pdialogCallback)
    {
        this.dialogCallback = pdialogCallback;
    }

    public void SetupDelegateCallbackNo(UnityAction pdialogCallbackNo)
    {
        this.dialogCallbackNo = pdialogCallbackNo;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public DialogDisconnectView openDialog(UnityAction dialogCallback, string message = "Do you want to join Play Chip Table?", bool optionNo = false, bool close = false, bool outSideClickable = false, UnityAction dialogCallbackNo = null)
    {

        this.gameObject.SetActive(true);
        SetupDelegateCallback(dialogCallback);
        SetupDelegateCallbackNo(dialogCallbackNo);

        GameObject msg = GameUtil.findGameObject(this.gameObject, "Message");
        msg.GetComponent<Text>().text = message;

        GameObject yes = GameUtil.findChildGameObject(GameUtil.findChildGameObject(this.gameObject, "Buttons"), "Yes");
        // Looked up again because Start only runs after the panel has been activated, so btnYes
        // can still be unset on the first opening.
        btnYes = yes.GetComponent<Button>();
        // Yes starts disabled on every opening, and callers enable it through interactable(true)
        // or interactableYesButton.
        btnYes.interactable = false;

        GameObject no = GameUtil.findChildGameObject(GameUtil.findChildGameObject(this.gameObject, "Buttons"), "No");
        Button btnNo = no.GetComponent<Button>();
        // No is shown only when optionNo is true.
        no.SetActive(optionNo);

        if (GameUtil.findGameObject(this.gameObject, "Close") != null)
        {
            // The field keeps its earlier value when this lookup finds nothing.
            closeButton = GameUtil.findGameObject(this.gameObject, "Close");
        }
        closeButton.SetActive(close);
        return this;
    }

    // Hide dialog if it is showing
    public static void hide()
    {
        // Does nothing until some view's Start has recorded Instance.
        if (Instance != null)
        {
            Instance.hideDialog();
        }
    }

    public void hideDialog()
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
        }
    }

    public static void interactable(bool enable) {
        if (Instance != null)
        {
            Instance.interactableYesButton(enable);
        }
    }

    public void interactableYesButton(bool enable)
    {
        if (this.gameObject != null)
        {
            btnYes.interactable = enable;
        }
    }
}
