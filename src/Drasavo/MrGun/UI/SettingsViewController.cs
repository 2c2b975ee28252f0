/*
 * The settings screen. Each time it is enabled it shows the fader, picks a background from the
 * current level's enemy, shows the coin total and sets the music and sound buttons from
 * SoundController. The button handlers toggle a setting, restore purchases, go back to the main
 * menu or close the view.
 */
using UnityEngine;
using UnityEngine.UI;

using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;

namespace Drasavo.MrGun.UI {
	public class SettingsViewController : MonoBehaviour {

		public GameObject musicOn;
		public GameObject musicOff;
		public GameObject soundOn;
		public GameObject soundOff;
		public Text coinsText;

		public GameObject fader;

		public Image bg;

		public void OnEnable() 
		{
			fader.SetActive (true);
            LoadBackground();
            coinsText.text = GameState.SharedInstance.Coins.ToString ();
			updateButtonsState ();
            SoundController.Instance.PalayUIOpenSound();
        }

        /// <summary>
        /// The enemy id at the current level picks the background and wraps around the sprite list.
        /// For example, enemy 5 with 3 backgrounds gives (5 - 1) % 3 = 1. An enemy id of 0 would
        /// give -1, so ids are expected to start at 1.
        /// </summary>
        void LoadBackground()
        {
            int enemyId = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level);
            int bgId = (enemyId - 1) % GameViewController.Instance.viewController.iconsRef.bg.Length;

            Sprite bgSprite = GameViewController.Instance.viewController.iconsRef.bg[bgId];
            bg.sprite = bgSprite;
        }

		/// <summary>
		/// Each on/off pair shows exactly one of its two objects, based on SoundController's
		/// current state.
		/// </summary>
		void updateButtonsState() 
		{            
            
            if ( SoundController.Instance.IsBGMusicEnabled)
            {
				musicOn.SetActive (true);
				musicOff.SetActive (false);

			} else {
				musicOn.SetActive (false);
				musicOff.SetActive (true);
			}

            if (SoundController.Instance.IsSFXEnabled)
            {
				soundOn.SetActive (true);
				soundOff.SetActive (false);

			} else {
				soundOn.SetActive (false);
				soundOff.SetActive (true);
			}
		}

		public void MusicClicked() 
		{
            SoundController.Instance.PalayButtonTapSound();
            // The button state is read back after the toggle instead of being flipped here, so it
            // always matches SoundController.
            SoundController.Instance.ToggleMusic();
			updateButtonsState ();
		}

		public void SoundClicked() 
		{
            SoundController.Instance.PalayButtonTapSound();
            SoundController.Instance.ToggleSound();
			updateButtonsState ();
		}

        public void RestoreClicked()
        {
            SoundController.Instance.PalayButtonTapSound();
            GameController.SharedInstance.iapController.RestorePurchases();
        }

        public void BackClicked()
        {
            GameViewController.Instance.viewController.OpenView(Views.MainMenu);
        }

		public void CloseView() {
			gameObject.SetActive (false);
			SoundController.Instance.PalayUICloseSound ();
		}


	}
}
