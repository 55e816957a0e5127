/*
 * Keeps the player's game settings as one SFS object and mirrors three on/off fields (GAME_SOUND,
 * SHOW_DISCARDS_ON_PROFILE, AUTO_REBUY) onto three toggle groups. setSetting stores the object and
 * selects "On" or "Off" in each group. When a group reports a new active toggle, its handler
 * writes "1" or "0" into the stored object and sends the whole object through ServerManager's
 * update request. Nothing is written or sent until setSetting has received a non-null object.
 * setSetting needs Start to have run first, because Start assigns the groups it selects in.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

public class SettingView : MonoBehaviour
{
    public GameObject soundToggle;
    public GameObject discardToggle;
    public GameObject autoRebuyToggle;

    private ISFSObject data;
    private BetterToggleGroup soundGroup;
    private BetterToggleGroup discardGroup;
    private BetterToggleGroup autoRebuyGroup;
    /// <summary>
    /// Set in Start to the instance that started last, so other code can read the settings through
    /// it.
    /// </summary>
    public static SettingView settingView;

    // Use this for initialization
    void Start()
    {
        settingView = this;
        soundGroup = soundToggle.GetComponent<BetterToggleGroup>();
        soundGroup.OnChange += soundToggler;

        discardGroup = discardToggle.GetComponent<BetterToggleGroup>();
        discardGroup.OnChange += discardToggler;
        
        autoRebuyGroup = autoRebuyToggle.GetComponent<BetterToggleGroup>();
        autoRebuyGroup.OnChange += autoRebuyToggler;
        Debug.Log("Setting Fetch..................................................................................................................................................................................................................");
        // On a fresh component data is still null here, so this call returns at once; the toggles
        // show real values only after setSetting is called with the server's object.
        setSetting(data);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void soundToggler(Toggle newActive)
    {
        // A null toggle is ignored, so nothing is written or sent.
        if (newActive == null) return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));

        if (data != null)
        {
            // The toggle's GameObject name decides the value: exactly "On" gives "1" and any other
            // name gives "0". The full settings object is sent, not just this field.
            data.PutUtfString("GAME_SOUND", (newActive.name == "On") ? "1" : "0");
            ServerManager.Instance.updateGameSettingRequest(data);
        }
       
    }

    private void discardToggler(Toggle newActive)
    {
        if (newActive == null) return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));
        if (data != null)
        {
            data.PutUtfString("SHOW_DISCARDS_ON_PROFILE", (newActive.name == "On") ? "1" : "0");
            ServerManager.Instance.updateGameSettingRequest(data);
        }
     
    }

    private void autoRebuyToggler(Toggle newActive)
    {
        if (newActive == null) return;
        Debug.Log(string.Format("Toggle {0} selected", newActive.name));
        if (data != null)
        {
            data.PutUtfString("AUTO_REBUY", (newActive.name == "On") ? "1" : "0");
            ServerManager.Instance.updateGameSettingRequest(data);
        }
       
    }



    public void setSetting(ISFSObject obj)
    {
        if (obj == null) return;
        data = obj;
        bool s;
        // Only the exact string "0" selects Off; a missing or other value selects On. The result
        // of select is not used.
        s = (obj.GetUtfString("SHOW_DISCARDS_ON_PROFILE") == "0") ? discardGroup.select("Off") : discardGroup.select("On");
        s = (obj.GetUtfString("GAME_SOUND") == "0") ? soundGroup.select("Off") : soundGroup.select("On");
        s = (obj.GetUtfString("AUTO_REBUY") == "0") ? autoRebuyGroup.select("Off") : autoRebuyGroup.select("On");

    }

    public bool isAudio()
    {
        // Matches setSetting: true unless the stored value is exactly "0", and false before any
        // settings have been received.
        if (data != null)
            return (data.GetUtfString("GAME_SOUND") == "0") ? false : true;
        return false;
    }

    public bool isAutoReBuy()
    {
        if (data != null)
            return (data.GetUtfString("AUTO_REBUY") == "0") ? false : true;
        return false;
    }

    public void OnEnable()
    {
        if (data != null)
        {
            // Each time the view is shown after settings exist, the stored object is passed to the
            // server's get request.
            ServerManager.Instance.getGameSettingRequest(data);
        }
    }

    public ISFSObject getSettingISFSobject()
    {
        // The stored object itself is returned, so changes made by the caller change these
        // settings too.
        return data;
    }

	public void setAutoBuy(bool enable)
	{
		Debug.Log ("setAutoBuy Before=" + enable);
		if (data == null)
			return;
		
		// The value is written and sent before the toggle is moved, and then the whole settings
		// view is hidden.
		data.PutUtfString("AUTO_REBUY", (enable) ? "1" : "0");
		ServerManager.Instance.updateGameSettingRequest(data);
		bool s = (enable) ? autoRebuyGroup.select("On") : autoRebuyGroup.select("Off");
		Debug.Log ("setAutoBuy=" + enable);
		gameObject.SetActive (false);
	}
}
