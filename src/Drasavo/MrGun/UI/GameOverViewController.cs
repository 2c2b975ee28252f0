/*
 * Drives the game-over screen: on each enable it copies score, best score, level, coins and the
 * video-ad reward from GameState and Configs into its labels, and registers itself as Instance.
 * Button handlers play a tap sound and hand off to gameOverController. The rewarded-video
 * callbacks animate the ad reward into the coin total on success, report on failure that no ad was
 * available, and do nothing on skip.
 */
using System.Collections;
using System.Collections.Generic;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;
using UnityEngine.UI;
using Drasavo.MrGun.Data;


namespace Drasavo.MrGun.UI
{
    public class GameOverViewController : MonoBehaviour
    {
        /// <summary>
        /// Hidden from the inspector, so it must be assigned from code before any of the four
        /// forwarding handlers run.
        /// </summary>
        [HideInInspector]
        public GameOverController gameOverController;
        public static GameOverViewController Instance;
        public Text scoreText;
        public Text beatScoreText;
        public Text levelText;
        public Text coisnText;
        public Transform videoBtnImagePos;
        public Text adsCoinsText;

        /// <summary>
        /// Refreshed each time the view is enabled so values show the latest state.
        /// </summary>
        private void OnEnable()
        {
            // Nothing clears Instance on disable, so after Close it still points at this view.
            Instance = this;
            scoreText.text = GameState.SharedInstance.Score.ToString();
            beatScoreText.text = GameState.SharedInstance.BestScore.ToString();
            levelText.text = "LEVEL: " + GameState.SharedInstance.Level;
            // Read once here; the reward coroutine updates the main menu's coinsText, so this
            // label keeps its enable-time value until the view is enabled again.
            coisnText.text = GameState.SharedInstance.Coins.ToString();
            adsCoinsText.text = "+" + Configs.VideoAdsReward.ToString();
        }

        public void GoToMainMenu()
        {
            SoundController.Instance.PalayButtonTapSound();
            gameOverController.GoToMainMenu();
        }

        public void OpenLeaderboard()
        {
            SoundController.Instance.PalayButtonTapSound();
            gameOverController.OpenLeaderboard();
        }

        public void OpenPromoLink()
        {
            SoundController.Instance.PalayButtonTapSound();
            gameOverController.OpenPromoLink();
        }

        public void OpenInstagram()
        {
            SoundController.Instance.PalayButtonTapSound();
            gameOverController.OpenInstagram();
        }

        public void Close()
        {
            gameObject.SetActive(false);
            SoundController.Instance.PalayUICloseSound();
        }

        public void RewardedVideoSuccessCallback()
        {
            StartCoroutine(GiveReward());
        }
        public IEnumerator GiveReward()
        {
            // Short wait after the ad callback before the reward animation starts.
            yield return new WaitForSeconds(0.1f);
            // The coins animate from the video button towards the counter; AnimateReward adds them
            // to the saved total.
            GameViewController.Instance.viewController.coinCollectorView.AnimateReward(Configs.VideoAdsReward, videoBtnImagePos.position);
        }

        public void RewardedVideoFailureCallback()
        {
            GameViewController.Instance.viewController.infoDialogController.Show("Ads Not Available!");
        }

        /// <summary>
        /// Skipping the video grants nothing.
        /// </summary>
        public void RewardedVideoSkipCallback()
        {
        }
    }
}
