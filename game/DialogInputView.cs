/*
 * Text-entry dialog that finds its Yes and No child buttons at start and runs the callback set
 * through SetupDelegateCallback or SetupDelegateCallbackNo. A callback can still read
 * getInputValue, because the field is cleared only after it returns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogInputView : MonoBehaviour {

	private GameObject msg;
	public UnityAction dialogCallback;

	public UnityAction dialogCallbackNo;
	public Text label,message;
	public InputField inputField;

	// Use this for initialization
	void Start () {

		GameObject yes = GameUtil.findGameObject(gameObject, "Yes");
		Button yesButton = yes.GetComponent<Button>();
		yesButton.onClick.AddListener(() => {
			if(dialogCallback!=null){
				dialogCallback();
				inputField.text=string.Empty;
			}
		});

		GameObject no = GameUtil.findGameObject(gameObject, "No");
		Button noButton = no.GetComponent<Button>();
		// When no callback is set, a click does nothing and the typed text stays in the field.
		noButton.onClick.AddListener(() => {
			if(dialogCallbackNo!=null){
				dialogCallbackNo();
				inputField.text=string.Empty;
			}
		});
	}

	public void SetupDelegateCallback(UnityAction pdialogCallback)
	{
		dialogCallback = pdialogCallback;
	}
	public void SetupDelegateCallbackNo(UnityAction pdialogCallbackNo)
	{
		dialogCallbackNo = pdialogCallbackNo;
	}
	// Update is called once per frame
	void Update () {

	}

	public string getInputValue(){
		return inputField.text;
	}

	public void setInputLabel(string labelStr){
		label.text = labelStr;
	}

	public void setBodyMessage(string msg){
		message.text = msg;
	}

}
