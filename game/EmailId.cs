using UnityEngine;

/// <summary>
/// Carries an email id on its GameObject and has no behaviour of its own.
/// </summary>
public class EmailId : MonoBehaviour 
{
    public string emailId;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
