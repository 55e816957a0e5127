using UnityEngine;
using UnityEngine.UI;

public class DialogSimpleMessageView : MonoBehaviour {

	public GameObject closeButton,loadinImage;
	public GameObject messageText;
	
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// messageText must carry a Text component.
	/// </summary>
	public void setMessage(string message){
		messageText.GetComponent<Text>().text=message;
	}

	public void closeActive(bool enable){
		closeButton.SetActive(enable);
	}
	
	public void loadinImageActive(bool enable){
		loadinImage.SetActive(enable);
	}
	
}
