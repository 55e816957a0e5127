/*
 * Shows a short message at a fixed spot with immediate-mode GUI. The static toastShow stores the
 * text, raises a shared flag and starts a timer coroutine that clears the flag after the given
 * seconds. While the flag is set, OnGUI draws a box and label sized to the text. A new toast stops
 * the previous timer, so the newest message gets its full duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ToastView : MonoBehaviour {

    private static ToastView Instance;
    private static bool isMessage;

    private string currentMessage;


    private GUIStyle guiStyleFore;
    private GUIStyle guiStyleBack;

    private Coroutine toastCoroutine;


float xP;
float wP;
float hP;
int len;//lenth of string

    void Start () {
        // toastShow goes through this, so it works only after Start has run.
        Instance = this;

        guiStyleFore  = new GUIStyle();
        guiStyleFore.normal.textColor = Color.white;
        guiStyleFore.alignment = TextAnchor.UpperCenter;
        guiStyleFore.wordWrap = true; 

        guiStyleBack  = new GUIStyle();
        guiStyleBack.normal.textColor = Color.black;
        guiStyleBack.alignment = TextAnchor.UpperCenter;
        guiStyleBack.wordWrap = true; 

    }


    void Update () {
        
    }

    void toast(string msg,float seconds = 1.5f){
        currentMessage = msg;

        if(toastCoroutine != null){
            // The timer runs on Animations.Instance, so it must be stopped there as well.
            Animations.Instance.StopCoroutine(toastCoroutine);
        }

        toastCoroutine = Animations.Instance.StartCoroutine(toastTimer(msg,seconds)) ;

    }


    IEnumerator toastTimer(string msg,float seconds){

        yield return new WaitForSeconds(seconds);
        toastCoroutine = null;
        isMessage= false;
    }

    public static void toastShow(string msg, float seconds = 1.5f){
        Instance.toast(msg , seconds);
        isMessage= true;
    }


    void OnGUI() {

        if(isMessage){
            float x=  512;
            float y= 354;
            GUI.backgroundColor = new Color32 (0,255,0,255); 

            len=currentMessage.Length;
            // Width is 10 px per character up to 300 at 30 or more characters. Height is 15 px per
            // 30-character line plus 5: 45 characters give 300 by 35, and 30 characters give one
            // line, 20 high.
            if(len>=30)
            wP=300;    
            else
            wP= len*10;
            xP=wP/2;

                hP=(len/30)+1;
                if(len%30==0)
                    hP--;
                hP=(hP*15)+5;



            // y starts at 354, so this always applies and the box top lands at 314.
            if(y>150){
                y-=60;
            }

            GUI.Box(new Rect(x-xP, y + 20, wP, hP), new GUIContent());
            GUI.Label(new Rect(x-xP+5, y + 21 , wP-10, hP) , currentMessage , guiStyleFore);
            

        }

      
    }











}
