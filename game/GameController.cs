using UnityEngine;
using DG.Tweening;
using Constants;
using Application = UnityEngine.Application;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{
    public GameController()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Opens the chip purchase page through the platform, outside the game; this method does not
    /// use the server connection or the ads library.
    /// </summary>
    public void buyChipsUrl() {
        UnityEngine.Application.OpenURL(Constants.SiteUrl.BUY_CHIP_URL);
    }
}
