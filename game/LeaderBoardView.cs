using UnityEngine;

/// <summary>
/// Has no behaviour; it only marks the leaderboard object.
/// </summary>
public class LeaderBoardView : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
