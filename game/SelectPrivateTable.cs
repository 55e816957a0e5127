/*
 * On every enable, requests the lobby list for this object and sets the controller's i to -1.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;

public class SelectPrivateTable : MonoBehaviour {

	void OnEnable()
    {
        LobbyContoller.ins.onClickGetList("", transform.GetComponent<GameTypeAttributes>().gameObject);
        LobbyContoller.ins.i = -1;
    }
}
