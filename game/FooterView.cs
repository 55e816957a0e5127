/*
 * Holds references to footer objects; `Start`, `Update` and `pointsRummyEnable` have empty bodies.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class FooterView : MonoBehaviour {

	public GameObject lastHand ;
	public GameObject history;
	public GameObject tLobby;
	public GameObject signal;

	void Start () {

	}

	/**
	 * enable diable for last hand , referal ,
	 */
	public void pointsRummyEnable(bool enable) {





	}

	void Update () {
		

	}
}
