/*
 * Sends a password-reset request for the entered email when it passes IsValidEmail and shows a
 * progress dialog while waiting. When the reply arrives, the server's message is shown in a
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Collections.Generic;
using System;
using System.Net.Mail;
using SimpleJSON;

public class ForgotView : MonoBehaviour {
	
	public InputField email;
	public Text error;
	public DashboardView dashView;
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void send(){
		String emailStr = email.text;
		if(emailStr==string.Empty){
			error.text="Please enter valid email id";
		}
		// An empty entry also fails here, because MailAddress rejects it, so the same error text
		// is set.
		if(IsValidEmail(emailStr)){
			Dictionary<string,string> dic = new Dictionary<string,string>();
			dic.Add("email",emailStr);
			dashView.openSimpleMessageDialog("Login...",false,true);
			ServerManager.Instance.wsPost(Constants.SiteUrl.FORGOT_PASSWORD,dic,(string res)=>{
				Debug.Log(string.Empty+res);
				JSONNode node = JSON.Parse(res);
				JSONObject jo = node.AsObject; 
				// The fields are cleared only when the reply's error flag is false, but the
				// message dialog opens either way.
				if(!jo["error"].AsBool){
					email.text = string.Empty;
					error.text = string.Empty;
				}
				dashView.openSimpleMessageDialog(jo["message"].Value,true,false);
			});
		}else{
			error.text="Please enter valid email id";
		}
		Debug.Log("Email Send");
	}
	
	private bool IsValidEmail(string email){
		try{
			MailAddress address = new MailAddress(email);
			if(address != null){
				return address.Address == email;
			}
		}catch(FormatException){
			return false;
		}catch(ArgumentException){
			return false;
		}
		return false;
	}
	
}
