/*
 * Holds one card's values on a Unity object and converts them to and from an SFSObject under fixed
 * key names. setData copies fields out of a received object and keeps it, and getData writes the
 * current fields back into that stored object and returns it.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Constants;
using DG.Tweening;
using UnityEngine.UI;


public class CardProperty : MonoBehaviour
{
    public string cardNo;
    public int cardSuit;
    public int cardValue;

    public string cardDrawType;
    public string userName = "NONE";
    public string index;
    
    public ISFSObject data;
    
    // Start is called before the first frame update
    void Start()
    {
        data = new SFSObject();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setData(ISFSObject data) {
        
        this.data = data;
        cardNo = data.GetUtfString("CARD_RESOURCE_VALUE");
        cardDrawType =  data.GetUtfString("CARD_DRAW_TYPE");
        // A missing USER_NAME keeps the same "NONE" default the field starts with.
        userName = data.GetUtfString("USER_NAME") == null ? "NONE" : data.GetUtfString("USER_NAME");
        cardSuit = data.GetInt("CARD_SUIT");
        cardValue = data.GetInt("CARD_VALUE");
        index = data.GetUtfString("CARD_INDEX");

    }

    public ISFSObject getData()
    {
        if (data == null)
        {
            data = new SFSObject();
            
        }
        // These puts overwrite the keys setData read, so the returned object is the one last
        // stored, refreshed with current field values.
        data.PutUtfString("CARD_RESOURCE_VALUE", cardNo);
        data.PutUtfString("CARD_DRAW_TYPE", cardDrawType);
        data.PutUtfString("USER_NAME", userName);
        data.PutInt("CARD_SUIT", cardSuit);
        data.PutInt("CARD_VALUE", cardValue);
        data.PutUtfString("CARD_INDEX", index);
        
       

        return data;
    }


}
