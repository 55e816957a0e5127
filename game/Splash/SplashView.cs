/*
 * On start, finds the SplashController on the same object, starts its delayed scene load and
 * resets the board count to zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace Splash
{
    public class SplashView : MonoBehaviour
    {
        public Texture2D fullProgressBar;
        SplashController splashController;

        private void Awake()

        {
        }
        void Start()
        {
            // Needs a SplashController on this same GameObject.
            splashController = GetComponent<SplashController>();
            splashController.loadLoginScreen();
            ApplicationModel.gameBoards = 0;


        }
        void Update()
        {
         
        }

        void OnGUI()
        {
        }
    }
}
