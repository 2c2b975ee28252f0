/*
 * Main menu panel. Each time it is enabled, it refreshes the level, best score and coin texts from
 * the shared game state. Its button handlers open the matching views through the shared view
 * controller. Play opens gameplay and then asks the game view to aim the player. BlackListClicked
 * only plays the tap sound.
 */
using Drasavo.MrGun.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Drasavo.MrGun.UI
{
    public class MainMenuViewController : MonoBehaviour
    {
        public Slider levelSlider;
        public Text leveltText;
        public Text bestScoreText;
        public Text coinsText;

        public MainMenuViewController()
        {
        }

        /// <summary>
        /// Runs every time the panel is activated, for example by MainMenuController.Open, so the
        /// values shown are always the current ones.
        /// </summary>
        public void OnEnable()
        {
            levelSlider.gameObject.SetActive(true);
            // Concatenating with an empty string turns the level number into text.
            leveltText.text = string.Empty + Game.GameState.SharedInstance.Level;
            bestScoreText.text = "BEST : " + Game.GameState.SharedInstance.BestScore;
            coinsText.text = Game.GameState.SharedInstance.Coins.ToString();
        }

        public void Play()
        {
            GameViewController.Instance.viewController.OpenView(Views.GamePlay);
            GameViewController.Instance.AimPlayerIfReached();
        }

        public void OutfitsClicked()
        {
            GameViewController.Instance.viewController.OpenView(Views.HerosStore);
        }

        public void BlackListClicked()
        {
            SoundController.Instance.PalayButtonTapSound();
        }

        public void GunStoreClicked()
        {
            GameViewController.Instance.viewController.OpenView(Views.GunStore);
        }

        public void SettingsClicked()
        {
            GameViewController.Instance.viewController.OpenView(Views.Settings);
        }

        public void ShopClicked()
        {
            GameViewController.Instance.viewController.OpenView(Views.Shop);
        }

        /// <summary>
        /// Deactivating the panel closes it, and reopening it runs OnEnable again.
        /// </summary>
        public void CloseView()
        {
            gameObject.SetActive(false);
        }
    }
}
