using UnityEngine;
using UnityEngine.SceneManagement;
namespace Splash
{
    public class SplashView : MonoBehaviour
    {
        public Texture2D fullProgressBar;
        SplashController gameController;

        private void Awake()

        {
        }
        void Start()
        {
            gameController = GetComponent<SplashController>();
            gameController.loadLoginScreen();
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
