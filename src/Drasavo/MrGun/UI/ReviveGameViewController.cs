/*
 * Revive countdown screen. Each enable refills the slider, hides the cancel button and schedules
 * it to appear after intervalToEnableCancelBtn seconds. Update then drains the slider at
 * sliderSpeed per second, and when it empties it asks reviveGameController to show the game-over
 * menu. The rewarded-video callbacks either revive the player and return to GamePlay, or show an
 * "ads not available" dialog. reviveGameController must be assigned by code, since it is hidden in
 * the inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;

namespace Drasavo.MrGun.UI
{
    public class ReviveGameViewController : MonoBehaviour
    {
        [HideInInspector]
        public ReviveGameController reviveGameController;
        public static ReviveGameViewController Instance;
        public Slider loadingSlider;
        public GameObject watchVideoBtn;
        public GameObject cancelReviveBtn;
        public float sliderSpeed = 5;
        public float intervalToEnableCancelBtn = 3;
        bool animateSlider;

        private void OnEnable()
        {
            // The slider is reset on every enable, so each revive offer starts a full countdown.
            loadingSlider.value = 1;
            cancelReviveBtn.SetActive(false);
            animateSlider = true;
            Invoke(nameof(EnableCancelReviveBtn), intervalToEnableCancelBtn);
        }
        private void OnApplicationFocus(bool pauseStatus)
        {
            if(pauseStatus) 
            {
                Debug.LogError("Paused");
            }
            else
            {
                Debug.LogError("Resumed");
            }
        }
        public void EnableCancelReviveBtn()
        {
            cancelReviveBtn.SetActive(true);
        }
        public void CancelReviveClicked()
        {
            SoundController.Instance.PalayButtonTapSound();
            reviveGameController.CancelRevie();
        }
        public void Close()
        {
            gameObject.SetActive(false);
            SoundController.Instance.PalayUICloseSound();
        }
        private void Update()
        {
            // Instance is set from Update, so it is only assigned once this view has been active
            // for a frame.
            Instance = this;

            if (animateSlider)
            {
                // Once the value reaches the slider's minimum, this check fails, so the game-over
                // call is not repeated every frame. With a 0–1 range and sliderSpeed 5, the bar
                // empties in about 0.2s.
                if(loadingSlider.value > 0)
                {
                    loadingSlider.value -= (Time.deltaTime * sliderSpeed);
                    if (loadingSlider.value <= 0)
                        reviveGameController.ShowGameOverMenu();
                }
            }
        }
        public void RewardedVideoSuccessCallback()
        {
            StartCoroutine(Revive());
        }
        public IEnumerator Revive()
        {
            // The player is revived after a short delay. Opening GamePlay from the ReviveGame view
            // closes this view first, through ViewController.OpenView.
            yield return new WaitForSeconds(0.1f);
            GameViewController.Instance.player.revivePlayer();
            GameViewController.Instance.viewController.OpenView(Views.GamePlay);
        }
        public void RewardedVideoFailureCallback()
        {
            GameViewController.Instance.viewController.infoDialogController.Show("Ads Not Available!");
        }
        public void RewardedVideoSkipCallback()
        {
        }
    }
}
