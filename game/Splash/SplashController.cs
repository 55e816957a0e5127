/*
 * Reads a session id from the page URL query at startup, or makes a random one, then on request
 * waits one second and asynchronously loads scene index 1 while filling the progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace Splash
{
    public class SplashController : MonoBehaviour
    {
        public Image progressBar;
        void Start()
        {
            int pos = Application.absoluteURL.IndexOf("?");
            Debug.Log("pm=" + pos);

            if (pos != -1 && Application.absoluteURL.IndexOf("=", pos) != -1)
            {

                string query = Application.absoluteURL.Split("?"[0])[1];
                Debug.Log("Url Of browser query received");
                Debug.Log("Session Id received");

                // Takes the first parameter's value, the text after the first '=' up to the next
                // '&', so "?sid=abc&x=1" gives "abc".
                ApplicationModel.session = query.Split("="[0])[1].Split("&"[0])[0];
            }
            else
            {
                ApplicationModel.session = "a0j111lk95p4sq4vv13ph2a356" + Random.Range(1, 1000000000);
            }
        }
        private AsyncOperation async;

        public void loadLoginScreen()
        {
            StartCoroutine(Timer());
        }
        private IEnumerator Timer()
        {
            yield return new WaitForSeconds(1.0f);
            Debug.Log("Load Level Start");
            StartCoroutine(LoadALevel());
        }
        private IEnumerator LoadALevel()
        {
            async = Application.LoadLevelAsync(1);
            while (!async.isDone)
            {
                // Unity reports load progress only up to 0.9 until the scene activates, so
                // dividing by 0.9 maps that to a full bar; 0.45 fills half.
                progressBar.fillAmount = Mathf.Clamp01(async.progress / 0.9f);
                yield return null;
            }
        }
    }
}
