/*
 * A Unity component whose Start and Update callbacks are empty, so it does no work.
 */
using UnityEngine;
using DG.Tweening;

public class OfflineGameController : MonoBehaviour {

    void Start () {
		
    }
	
    void Update () {
		
    }
}
