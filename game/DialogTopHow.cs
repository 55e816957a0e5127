/*
 * Toggles the how and setting panels so at most one is open: opening one closes the other, and
 * opening the one already open closes both.
 */
using UnityEngine;

public class DialogTopHow : MonoBehaviour {

	public GameObject dialogHow;
	public GameObject dialogSetting;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void hideAllDialog() {
		dialogHow.SetActive (false);
		dialogSetting.SetActive (false);
	}

	public void openHowDialog() {
		if (dialogHow.activeSelf) {
			hideAllDialog ();
		} else {
			hideAllDialog ();
			dialogHow.SetActive (true);
		}
	}

	public void openSettingDialog() {
		UnityEngine.MonoBehaviour.print ("Seeting button is called.....");
		if (dialogSetting.activeSelf) {
			hideAllDialog ();
		} else {
			hideAllDialog ();
			dialogSetting.SetActive (true);
		}
	}
}
