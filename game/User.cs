/*
 * Plain data holder for one player's profile and chip balances; chips appear both as strings and
 * as doubles, and nothing here converts between them.
 */
using UnityEngine;
using Constants;
using UnityEngine.SceneManagement;

public class User {

    public string userid;
    public string nickName;
    public string userLevel;
    public string token;
    public string realChipsStr;
    public string playChipsStr;
    public double realChips;
    public double playChips;
    public string bonusChips;
    public double points;
    public string urlImg;
    public string lastPlayed;
    public string totalplayed;
    public string highestgainedChips;


}
