/*
 * Handles dashboard menu actions: most methods open a site page with Application.OpenURL, adding
 * "/" and the current user's token, which is empty when nobody is logged in, and most menu entries
 * then close the view's left menu. The user is held in a static field, so every instance and
 * getUserStatic see the same login, while the login flag is per instance. It also runs a clock
 * coroutine that pushes the formatted time to a callback, reports or clears login state through a
 * callback, and asks the server to refresh the user's chips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using Constants;
using Application = UnityEngine.Application;

public class DashboardController : MonoBehaviour
{


    bool login;

    /// <summary>
    /// Opened unchanged by adOpen; empty until some other code assigns it.
    /// </summary>
    public static string adLinkUrl = string.Empty;
    /// <summary>
    /// Static, so setUser or logout on any instance changes the user for all of them.
    /// </summary>
    static User user;

    /// <summary>
    /// Set in the inspector or through setView; each menu method checks for null before closing the
    /// left menu.
    /// </summary>
    public DashboardView view;
    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }
    

    public void OnDestroy()
    {
    }


    public void setView(DashboardView view)
    {
        this.view = view;
    }

    public void watchVideo()
    {
        Application.OpenURL(SiteUrl.WATCH_DEMO_URL);
        if (view != null)
            view.closeLeftMenu();
    }
    public void gameRules()
    {
        Application.OpenURL(SiteUrl.GAME_RULE_URL);
        if (view != null)
            view.closeLeftMenu();
    }



    public void messageUrl()
    {
        // With no user the address ends in a bare "/", since the token part is empty.
        Application.OpenURL(SiteUrl.MESSAGE_URL + "/" +(user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    public void myAccountUrl()
    {
        Application.OpenURL(SiteUrl.MY_ACCOUNT_URL + "/" +(user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    

    public void referAndEarn()
    {
        Application.OpenURL(SiteUrl.REFER_AND_EARN_URL + "/" + (user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    public void promotion()
    {
        Application.OpenURL(SiteUrl.PROMOTION_URL + "/" + (user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }
    


    /// <summary>
    /// Unlike the menu entries, this and the next few URL methods leave the left menu open.
    /// </summary>
    public void buyChipsUrl()
    {
        Application.OpenURL(SiteUrl.BUY_CHIP_URL+"/" + (user != null ? user.token : string.Empty));
    }

    public void bonusDetailUrl()
    {
        Application.OpenURL(SiteUrl.BONUS_DETAIL_URL + "/" + (user != null ? user.token : string.Empty));
    }

    public void acePointsUrl()
    {
        Application.OpenURL(SiteUrl.ACE_POINT_URL + "/" + (user != null ? user.token : string.Empty));
    }

    /// <summary>
    /// Opens the same my-account address as myAccountUrl.
    /// </summary>
    public void forgotPassword()
    {
        Application.OpenURL(SiteUrl.MY_ACCOUNT_URL + "/" +( user != null ? user.token : string.Empty));
    }



    public void tournamentInfo()
    {
        Application.OpenURL(SiteUrl.GAME_TOURNA_INFO_URL + "/" + (user != null ? user.token : string.Empty));
    }
    
    public void howDiscardUrl()
    {
        Application.OpenURL(SiteUrl.HOW_TO_DISCARD_URL + "/" + (user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    public void howShowUrl()
    {
        Application.OpenURL(SiteUrl.HOW_TO_SHOW_URL + "/" + (user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    public void howDrawUrl()
    {
        Application.OpenURL(SiteUrl.HOW_TO_DRAW_URL + "/" + (user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    public void howGroupUrl()
    {
        Application.OpenURL(SiteUrl.HOW_TO_GROUP_URL + "/" + (user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    public void adOpen()
    {
        Application.OpenURL(adLinkUrl);
    }

    public void openTermsCondition() {
        Application.OpenURL(SiteUrl.TERMS_CONDITION + "/" + (user != null ? user.token : string.Empty));
        if (view != null)
            view.closeLeftMenu();
    }

    public delegate void SetDateTime(string dateTime);

    /// <summary>
    /// Each call starts another coroutine, so two calls send the time to two callbacks every
    /// second.
    /// </summary>
    public void updateTime(SetDateTime SetDateTime)
    {
        StartCoroutine(timer(SetDateTime));
    }

    /// <summary>
    /// Never ends by itself; Unity stops it when this component's GameObject is deactivated or
    /// destroyed. Format example: "Mar 05, 2024 14:07" (MMM dd, yyyy HH:mm).
    /// </summary>
    IEnumerator timer(SetDateTime SetDateTime)
    {
        for (;;)
        {
            SetDateTime(DateTime.Now.ToString("MMM dd, yyyy HH:mm"));
            yield return new WaitForSeconds(1f);
        }

    }


    public delegate void UserLoginManagement(bool login);

    /// <summary>
    /// Sends the current login flag to the callback without changing it.
    /// </summary>
    public void userLoginManage(UserLoginManagement userLogin)
    {
        userLogin(login);
    }

    /// <summary>
    /// Clears the shared user, so later URLs carry an empty token, and reports false to the
    /// callback.
    /// </summary>
    public void logout(UserLoginManagement userLogin)
    {
        DashboardController.user = null;
        login = false;
        userLogin(login);
    }

    public void setLogin(bool isLogin)
    {
        this.login = isLogin;
    }

    public void setUser(User user)
    {
        DashboardController.user = user;
    }

    public  static User getUserStatic() {
        return DashboardController.user;
    }

    public User getUser()
    {
        return DashboardController.user;
    }

    /// <summary>
    /// Without a user no request is sent; otherwise the server is asked to refresh chips for that
    /// user's id.
    /// </summary>
    public void refreshPlayChips()
    {
		if (DashboardController.user == null) {
			return;
		}
        ServerManager.Instance.refreshChipsRequest (DashboardController.user.userid);
    }

}
