/*
 * Collects up to 25 email ids for an invite; addEmail and deleteEmails return the new count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReferEarnController : MonoBehaviour
{

	ArrayList emailids= new ArrayList();
	
	public int addEmail(String emailid)
	{
		// At 25 nothing is added and 25 is returned; below that, duplicates are accepted.
		if (emailids.Count==25)
		{
			return emailids.Count;
		}
		emailids.Add(emailid);
		foreach (String email in emailids)
		{
			Debug.Log(email);
		}
		return emailids.Count;
	}
	
	public void clearEmails()
	{
		emailids.Clear();
	}
	
	public int deleteEmails(String email)
	{
		emailids.Remove(email);
		return emailids.Count;
	}
	
	public void sendInvite()
	{
		
	}
}
