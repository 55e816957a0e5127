/*
 * Keeps one sound player alive across scenes and plays five effects. Awake keeps the first
 * instance through scene loads and destroys the whole GameObject of any later duplicate. Start
 * finds five child objects by name and caches their AudioSources, which the play and mute methods
 * then use.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    static SoundManager _instance = null;
    
	// Use this for initialization	
	void Awake () {
        // A duplicate from a reloaded scene removes itself before Instance is touched, so callers
        // keep the original.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;

        DontDestroyOnLoad(this.gameObject);
    }	
    
    public static SoundManager Instance
    {
        get
        {
            return _instance;
        }
    }

    AudioSource cardMoveAudio, bellAudio, beepAudio, errorAudio, winAudio;
	// Use this for initialization
	void Start ()
    {
        // Each named child must exist and carry an AudioSource, and the play and mute calls rely
        // on Start having run first.
        cardMoveAudio = GameUtil.findGameObject(this.gameObject, "CardMoveAudio").GetComponent<AudioSource>();
        beepAudio = GameUtil.findGameObject(this.gameObject, "BeepAudio").GetComponent<AudioSource>();
        bellAudio = GameUtil.findGameObject(this.gameObject, "BellAudio").GetComponent<AudioSource>();
        winAudio = GameUtil.findGameObject(this.gameObject, "WinAudio").GetComponent<AudioSource>();
        errorAudio = GameUtil.findGameObject(this.gameObject, "ErrorAudio").GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void playCardMoveAudio()
    {
        cardMoveAudio.Play();
    }
    public void playBeepAudio()
    {
        beepAudio.Play();
    }
    public void playBellAudio()
    {
        bellAudio.Play();
    }
    public void playWinAudio()
    {
        winAudio.Play();
    }
    public void playErrorAudio()
    {
        errorAudio.Play();
    }

    /// <summary>
    /// Mutes each source without stopping it, so a playing clip keeps running silently until
    /// UnMuteAll restores its sound.
    /// </summary>
    public void MuteAll()
    {
        cardMoveAudio.mute = true;
        winAudio.mute = true;
        bellAudio.mute = true;
        beepAudio.mute = true;
        errorAudio.mute = true;
    }

    public void UnMuteAll()
    {
        cardMoveAudio.mute = false;
        winAudio.mute = false;
        bellAudio.mute = false;
        beepAudio.mute = false;
        errorAudio.mute = false;
    }
}
