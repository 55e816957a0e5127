/*
 * Drives the login, registration, logout and change-password forms and reacts to ServerManager's
 * guest-login event. Button handlers check the fields, then call LoginRegController with
 * loginResponse, regResponse or regResponseLogout as the reply handler. Those handlers update
 * DashboardView's dialogs and user display. Start must run first: it fetches the DashboardView and
 * LoginRegController on the same object, subscribes to the event and refills the login fields from
 * PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Net.Mail;

using UnityEngine.UI;
using UnityEngine.Events;
using Sfs2X.Entities.Data;
public class LoginRegistrationView : MonoBehaviour {
	private DashboardView dashboardView;
	private LoginRegController loginRegController;
	public InputField nickName,password,emailid;
	public Text regError;
	public InputField nickNameLogin,passwordLogin;
	public Toggle remeber;
	public Text loginError;	
	
	public InputField oldPassword,newPassword,reNewPassword;
	public Text error;
	// Use this for initialization
	void Start () {
		
		dashboardView = GetComponent<DashboardView>();
		loginRegController = GetComponent<LoginRegController>();
		
		Debug.Log(" loginRegController="+loginRegController+"nickNameLogin="+nickNameLogin+"  passwordLogin="+passwordLogin);
		ServerManager.GuestUserLoginEventer +=new ServerManager.GuestUserLoginEvent(guestUserLoginEventer);
		
		nickNameLogin.text = PlayerPrefs.GetString("r_username");
		// Login deletes "r_password" when remember is on, so after such a login this reads an
		// empty string.
		passwordLogin.text = PlayerPrefs.GetString("r_password");
	}
	
	public void guestUserLoginEventer(){
		Debug.Log("loginViaSession Before*****************************"+ApplicationModel.gameBoards);
		
		// The first event, when sessionInit is blank but not null, logs in by session and then
		// stores the session, so later events take the other branches. After that, a session login
		// happens only when there is a current user or a stored user id; otherwise the login
		// dialog opens.
		if(ApplicationModel.sessionInit!=null && ApplicationModel.sessionInit.Trim().Length==0){
			Debug.Log("loginViaSession PlayerPrefs Called first Call*****************************"+ApplicationModel.gameBoards);
			loginRegController.loginViaSession(ApplicationModel.session,new ServerManager.LoginResponse(loginResponse));
			ApplicationModel.sessionInit = ApplicationModel.session;
		}else if(dashboardView.controller.getUser()!=null){
			Debug.Log("loginViaSession Called*****************************"+ApplicationModel.gameBoards);
			loginRegController.loginViaSession(ApplicationModel.session,new ServerManager.LoginResponse(loginResponse));
		}else if(PlayerPrefs.GetString(Constants.PrefsKey.USER_ID)!=string.Empty){
			Debug.Log("loginViaSession PlayerPrefs Called*****************************"+ApplicationModel.gameBoards);
			loginRegController.loginViaSession(ApplicationModel.session,new ServerManager.LoginResponse(loginResponse));
		}else{
			dashboardView.openLoginDialog();
		}
	}
	
	void OnDestroy(){
		// A new delegate for the same method and target compares equal, so this removes the
		// handler added in Start.
		ServerManager.GuestUserLoginEventer -=new ServerManager.GuestUserLoginEvent(guestUserLoginEventer);	
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void signup(){
		loginError.text=string.Empty;
		regError.text=string.Empty;
		// Prefixing string.Empty turns a null text into "", so one comparison covers both cases.
		if(((string.Empty+emailid.text)==string.Empty) || ((string.Empty+nickName.text) ==string.Empty) || ((string.Empty+password.text)==string.Empty)){
			loginError.text=string.Empty;
			regError.text="Please fill all fields.";
			return;
		}
		
		loginRegController.registration(string.Empty+emailid.text,string.Empty+nickName.text,string.Empty+password.text,ApplicationModel.session,new ServerManager.LoginResponse(regResponse));
		
	}
	
	public void login(){
		loginError.text=string.Empty;
		regError.text=string.Empty;
		Debug.Log(" loginRegController="+loginRegController+"nickNameLogin="+nickNameLogin+"  passwordLogin="+passwordLogin);
		// Both fields are checked for emptiness first, so the user gets one combined message
		// instead of the username one.
		if(((string.Empty+nickNameLogin.text)==string.Empty) && ((string.Empty+passwordLogin.text)==string.Empty)){
			loginError.text="Please enter your username and password.";
			regError.text=string.Empty;
			return;
		}
		if((string.Empty+nickNameLogin.text)==string.Empty){
			loginError.text="Please enter your username";
			regError.text=string.Empty;
			return;
		}
		if((string.Empty+passwordLogin.text)==string.Empty){
			loginError.text="Please enter your password.";
			regError.text=string.Empty;
			return;
		}
		
		loginRegController.login(string.Empty+nickNameLogin.text,string.Empty+passwordLogin.text,ApplicationModel.session,new ServerManager.LoginResponse(loginResponse));
		// Remember stores the username only and removes any stored password.
		if(remeber!=null && remeber.isOn){
			PlayerPrefs.SetString("r_username",string.Empty+nickNameLogin.text);
			PlayerPrefs.DeleteKey("r_password");
		}
		// Cleared after the call, which has already received the password string.
		passwordLogin.text=string.Empty;	
	}
	
	public void logout(){
		// The logout request is wrapped in the dialog's action, while the left menu is closed
		// immediately.
		dashboardView.openMessageDialog(new UnityAction(() => {
			dashboardView.hideDialogs();
			dashboardView.hideDialogStanderd();
			loginRegController.logout(new ServerManager.LoginResponse(regResponseLogout));
		}), "Are you sure you want to logout?");
		dashboardView.closeLeftMenu();
    }


	
	public void loginResponse(User user,string error, bool hideDialog = true){
		Debug.Log("Response At LoginView="+user);
		Debug.Log("Response At LoginView error="+error);
		if(user!=null){
			dashboardView.displayUser(user);
			dashboardView.hideLogin();
		}else{
			dashboardView.hideDialogStanderd();
			dashboardView.hideDialogs();
			// On failure the login dialog reopens only when no user is set, so a user who is
			// already logged in keeps the current screen.
			if(dashboardView.controller.getUser()==null){
				dashboardView.openLoginDialog();
			}
			loginError.text=error;
			regError.text=error;
			
		}
        
        Debug.Log("hideDialog="+hideDialog);
        // hideDialog defaults to true, so callers passing two arguments also close the dialogs.
        if (hideDialog)
        {
            dashboardView.hideDialogStanderd();
            dashboardView.hideDialogs();
        }
	}
	
	public void regResponse(User user,string error, bool hideDialog){
		if(user!=null){
			dashboardView.hideDialogStanderd();
			dashboardView.hideDialogs();
			dashboardView.displayUser(user);
			dashboardView.hideLogin();
			dashboardView.openSimpleMessageDialog("Registered successfully",true,false);
			// Routes later login replies from ServerManager to this view's loginResponse.
			ServerManager.Instance.loginResponse = new ServerManager.LoginResponse(loginResponse);
			
			emailid.text=string.Empty;
			nickName.text=string.Empty;
			password.text=string.Empty;
			
		}else{
			dashboardView.openSignUpDialog();
			dashboardView.hideDialogStanderd();
			dashboardView.hideDialogs();
			loginError.text=error;
			regError.text=error;
			
		}		
	}
	
	public void regResponseLogout(User user,string error, bool hideDialog){
		dashboardView.displayUser(null);
		dashboardView.hideDialogStanderd();
		dashboardView.hideDialogs();
	}
	
	public void changePassword(){
		string oldPassStr = string.Empty+oldPassword.text;
		string newPassStr = string.Empty+newPassword.text;
		string reNewPassStr = string.Empty+reNewPassword.text;
		
		if(newPassStr!=reNewPassStr){
			error.text="Re-Typed Password not match";
			return;
		}
		// The fixed email and ten-character username meet their own rules, so only the new
		// password's 5 to 30 character length decides the result.
		String loginValid = loginRegController.loginValidation("user@mail.example","qwertyuiop",newPassStr);
		if(loginValid!=null){
			error.text=loginValid;
			return;
		}
		ISFSObject iobj = new SFSObject();
		iobj.PutUtfString("OLD_PASSWORD",oldPassStr);
		iobj.PutUtfString("NEW_PASSWORD",newPassStr);
		// Fields are cleared before the request is sent, so a failed change requires retyping.
		oldPassword.text=string.Empty;
		newPassword.text=string.Empty;
		reNewPassword.text=string.Empty;
		dashboardView.openSimpleMessageDialog("Password Changing...",false,true);
		ServerManager.Instance.changePasswordRequest(iobj,new ServerManager.ChangePasswordDelegate((ISFSObject obj)=>{
			if(dashboardView == null){
				Debug.Log("dashboardView is null");
			}
			if(obj == null){
				Debug.Log("obj is null in chnagePassword");
			}
			// Shows the server's RESULT_MESSAGE text in a closable dialog.
			dashboardView.openSimpleMessageDialog(obj.GetUtfString("RESULT_MESSAGE"),true,false);
		}));
		
	}
	
	
	public void onLoginTextChange(string text){
		if(text.Length<1){
			return;
		}
		// Only logs, and a trailing newline is logged as Enter.
		if(text.Substring(text.Length-1)=="\n"){
			Debug.Log("Enter:="+text);
		}
		Debug.Log("Text:="+text);
		
	}
	
}
