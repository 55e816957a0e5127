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

		GameObject buts0 = GameUtil.findGameObject(gameObject, "Yes");
		Button but0 = buts0.GetComponent<Button>();
		but0.onClick.AddListener(() => {
			if(dialogCallback!=null){
				dialogCallback();
				inputField.text=string.Empty;
			}
		});

		GameObject buts1 = GameUtil.findGameObject(gameObject, "No");
		Button but1 = buts1.GetComponent<Button>();
		but1.onClick.AddListener(() => {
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
