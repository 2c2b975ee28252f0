/*
 * Shows a progress slider while the server controller loads at startup, then loads the game data
 * and switches to the game scene. Success and failure end the same way, so the game starts even
 * when the server load fails.
 */
using Drasavo.MrGun.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Drasavo.MrGun.Server
{
    public class LoadingViewController : MonoBehaviour
    {
        public Slider sider;
        private float serverProgress = 0;

        // Start is called before the first frame update
        private void Start()
        {
            // Passes the success, failure and progress callbacks, along with this component.
            ServerController.SharedInstance.Create(LoadingSuccessfull, LoadingFailed, UpdateServerProgress, this);
            PaisaPlugin.Instance.Initialize();
            Module.InitAndroidCustomAPI();
            sider.value = 0;
        }

        private void LoadingSuccessfull()
        {
            serverProgress = 1;
            // Game data is loaded before the scene change.
            GameController.SharedInstance.LoadGame();
            sider.value = 1;
            SceneManager.LoadScene("GameScene");
        }

        private void LoadingFailed()
        {
            serverProgress = 1;
            sider.value = 1;
            GameController.SharedInstance.LoadGame();
            SceneManager.LoadScene("GameScene");
        }

        private void UpdateServerProgress(float percentageCompleted)
        {
            // Progress arrives from 0 to 100 and the slider is filled on a 0-to-1 scale, so 45
            // becomes 0.45.
            serverProgress = percentageCompleted / 100;
            sider.value = serverProgress;
        }
    }
}
