/*
 * Drives the revive offer. Open finds the revive view, links it back to this controller and shows
 * it. ShowVideo asks the plugin for a rewarded video, whose success, failure and skip outcomes go
 * to that view's callbacks. Declining leads to the game-over view after a forced-ads check.
 */
using Drasavo.MrGun.UI;
using UnityEngine;

namespace Drasavo.MrGun.Game
{
    public class ReviveGameController
    {
        private ReviveGameViewController reviveGameViewController;

        public ReviveGameController()
        {
        }

        public void Open()
        {
            reviveGameViewController = GameViewController.Instance.viewController.reviveGameViewController;
            reviveGameViewController.reviveGameController = this;
            reviveGameViewController.gameObject.SetActive(true);
        }

        public void ShowVideo()
        {
            // Open must have run first, because the callbacks come from the view it stored.
            PaisaPlugin.Instance.ShowRewardedVideo(reviveGameViewController.RewardedVideoSuccessCallback, reviveGameViewController.RewardedVideoFailureCallback, reviveGameViewController.RewardedVideoSkipCallback);
        }

        public void CancelRevie()
        {
            ShowGameOverMenu();
        }

        public void ShowGameOverMenu()
        {
            GameViewController.Instance.CheckForForceAds();
            GameViewController.Instance.viewController.OpenView(Utils.Views.GameOver);
        }

        public void CloseView()
        {
            reviveGameViewController.Close();
        }
    }
}
