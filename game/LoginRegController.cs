/*
 * Runs login, session login, registration and logout against ServerManager on behalf of the views.
 * Each entry point stores the caller's LoginResponse in delLoginResponse. It then either reports a
 * validation error to that delegate at once, or sends the request with loginResponse or
 * logoutResponse as the server callback, which updates DashboardController and forwards the
 * result. Only one caller delegate is held, so a newer request replaces the one an older reply
 * would reach. After a successful login, loadList waits two seconds, then refreshes the table view
 * and asks for the private table list.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System.Net.Mail;



public class LoginRegController : MonoBehaviour {
	
	private ServerManager.LoginResponse delLoginResponse;
	private DashboardController dashController;
	private TableView tableView;
	private DashboardView dashView;
	// Use this for initialization
	void Start () {
		dashController = GetComponent<DashboardController>();
		dashView = GetComponent<DashboardView>();
		tableView = GetComponent<TableView>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void loginViaSession(String session,ServerManager.LoginResponse res){
		String loginValid = null;
		delLoginResponse = res;
		if(loginValid==null||loginValid==string.Empty){
			dashView.hideDialogs();
			dashView.hideDialogStanderd();
			ServerManager.Instance.SfsCustomLoginViaSession(session,new ServerManager.LoginResponse(loginResponse));
			dashView.openSimpleMessageDialog("Login...",false,true);
		}else{
			User user = null;
			if(delLoginResponse!=null){
				delLoginResponse(user,loginValid,true);
			}
		}
	}
	
	public void login(String username,String password,string session,ServerManager.LoginResponse res){
		String loginValid = loginValidation("user@mail.example",username,password);
		delLoginResponse = res;
		if(loginValid==null||loginValid==string.Empty){
			dashView.hideDialogs();
			dashView.hideDialogStanderd();
			ServerManager.Instance.SfsCustomLogin(username,password,session,new ServerManager.LoginResponse(loginResponse));
			dashView.openSimpleMessageDialog("Login...",false,true);
		}else{
			User user = null;
			if(delLoginResponse!=null){
				// A failed check here passes hideDialog as false, while loginViaSession and
				// registration pass true.
				delLoginResponse(user,loginValid,false);
			}
		}
	}
	
	public void registration(String email,String username,String password,string session,ServerManager.LoginResponse res){
		String loginValid = loginValidation(email,username,password);
		delLoginResponse = res;
		if(loginValid==null){
			ServerManager.Instance.SfsCustomSignUp(email,username,password,session,new ServerManager.LoginResponse(loginResponse));
			dashView.openSimpleMessageDialog("Registration...",false,true);
		}else{
			User user = null;
			if(delLoginResponse!=null){
				delLoginResponse(user,loginValid,true);
			}
		}
	}

	public void logout(ServerManager.LoginResponse res){
		// Logout is refused while any game board is open.
		if(ApplicationModel.gameBoards>0){
		    Debug.Log("Please close the game windows before you logout.");
			dashView.openSimpleMessageDialog("Please close the game windows before you logout.",true,false);
			return;
		}
		dashView.openSimpleMessageDialog("Logout...",true,true);
		delLoginResponse = res;
		ServerManager.Instance.logout(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID),new  ServerManager.LoginResponse(logoutResponse));
	}
	
	public void logoutResponse(User user,string error,bool hideDialog){
		Debug.Log("Logout Response Controller"+user+" "+error);
		// On a non-empty error nothing is cleared or forwarded, and the caller's delegate is not
		// called.
		if(error ==null || error == string.Empty){
			ApplicationModel.userId = null;
			if(delLoginResponse!=null){
				delLoginResponse(user,error,true);
			}
			dashController.setUser(null);
			dashController.setLogin(false);
			dashView.openLoginDialog();
		}
	}
	
	public void loginResponse(User user,string error,bool hideDialog){
		if(user!=null){
			// The user id is recorded before the caller is notified, so the caller's handler can
			// read it.
			ApplicationModel.userId = user.userid;
			if(delLoginResponse!=null){
				delLoginResponse(user,null,hideDialog);
			}
			dashController.setUser(user);
			dashController.setLogin(true);
			StartCoroutine(loadList());
		}else{
			if(delLoginResponse!=null){
				delLoginResponse(null,error,hideDialog);
			}
		}
		
	}

	IEnumerator loadList(){
		yield return new WaitForSeconds (2);
		tableView.onServerConnected();
		ServerManager.Instance.getPrivateTableList();
	}
	
	//validation method
	public String loginValidation(String email,String username,String password){
		// Checks run in order and the first failure wins: username 4 to 10 characters, then
		// password 5 to 30, then the email. For username "abc" the username message is returned
		// whatever the password is, and null means every check passed.
		Debug.Log("password=***");
		
		if(username.Length<4 || username.Length>10){ 
			return "Username should be 4 to 10 characters only.";
		}else if( (password.Length<5 || password.Length>30)){
			return "You must be provide at least 5 to 30 characters for password.";
		}else if(!IsValidEmail(email)){
			return "You have entered an invalid email address.";
		}
		
		return null;
	}
	
	
	private bool IsValidEmail(string email)
	{
		try{
			MailAddress address = new MailAddress(email);
			if(address != null){
				// Comparing Address with the input rejects strings that MailAddress accepts but
				// rewrites, such as a display name followed by an address in angle brackets. Null
				// or empty input throws ArgumentException, which returns false.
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
