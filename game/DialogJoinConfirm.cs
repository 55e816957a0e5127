/*
 * Confirmation dialog with configurable button captions, an optional close button and a countdown
 * added to the message. Yes and No are found under a "Buttons" child and forward to the callbacks
 * set through the Setup methods. setMessage should run before Timer is started as a coroutine,
 * since the countdown rebuilds the text from the stored message each second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogJoinConfirm : MonoBehaviour {

	private GameObject msg;
	public Text title,message,temp,yesText,noText;
	public Button close;
	public UnityAction dialogCallback;
	public UnityAction dialogCallbackNo;

	private string msgStr;
	private int seconds;

	// Use this for initialization
	void Start () {

		GameObject yes = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject,"Buttons"), "Yes");
		Button yesButton = yes.GetComponent<Button>();
		yesButton.onClick.AddListener(() => {
		if(dialogCallback!=null){
		dialogCallback();
		}		
		});

		GameObject no = GameUtil.findChildGameObject(GameUtil.findChildGameObject(gameObject,"Buttons"), "No");
		Button noButton = no.GetComponent<Button>();
		noButton.onClick.AddListener(() => {
		if(dialogCallbackNo!=null){
		dialogCallbackNo();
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


	public void setPositiveName(string name){
		yesText.text = name;
	}
	public void setNegativeName(string name){

		noText.text = name;
	}

	public void closeDailog(){
		Destroy(gameObject);
	}
	/// <summary>
	/// Restores the default captions when disabled, so a reused dialog does not keep names set by
	/// setPositiveName or setNegativeName. The null check skips this once the references are gone.
	/// </summary>
	void OnDisable(){
		if(yesText==null){
			return;
		}
		yesText.text ="Ok";
		noText.text ="Cancel";
	}

	public void positiveEnable(bool enable){
		yesText.transform.parent.gameObject.SetActive(enable);
	}
	public void negativeEnable(bool enable){
		noText.transform.parent.gameObject.SetActive(enable);
	}
	public void setMessage(string msg){
		msgStr = msg;
		message.text = msg;
	}
	public void enableCloseButton(bool enable){
		close.gameObject.SetActive(enable);
	}

	/// <summary>
	/// Setting -1 ends the Timer loop at its next check, after the current one-second wait.
	/// </summary>
	public void stopTimer(){
		seconds = -1;
	}

	public IEnumerator Timer (int startValue) {
		seconds = startValue;
		
		while (seconds >= 0) {
			if(message!=null){
			// Single digits are padded, so 5 shows as "05" and 12 as "12". Timer(12) shows 12 down
			// to 00, which is thirteen updates.
			message.text = msgStr+"\n"+((seconds>9)?(string.Empty+seconds):"0"+seconds)+" second(s) remaining.";
			}
			seconds--;
			yield return new WaitForSeconds(1f);
		}
		
	}

}
