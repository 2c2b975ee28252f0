/*
 * Runs the gun store screen. On enabling it registers itself as the shared instance, picks a
 * background from the level's enemy, subscribes to page changes of the snap scroller, fills the
 * price and reward texts, and shows the selected hero holding the selected gun. Page changes
 * restyle the page dots, the light colour and the price. The unlock and back buttons hand off to
 * GunStoreController and the main menu, and the rewarded video callbacks animate a coin reward or
 * show a notice. The handler is added once per enabling and removed in CloseView, so the two are
 * expected to alternate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Drasavo.MrGun.Game;

using Spine.Unity.Modules;
using Drasavo.MrGun.Data;
using DG.Tweening;
using Drasavo.MrGun.Utils;

namespace Drasavo.MrGun.UI
{

    public class GunStoreViewController : MonoBehaviour
    {
        public Text unlockCoinsText;
        public Text videoRewardCoinText;

        public PlayerAnimationController[] heros;
        public GunButtonViewController[] gunButtons;
        public ScrollRectSnapController scrollRectSnapController;
        public GunInfoViewController gunInfoViewController;

        public Image[] scrollBullets;
        public Sprite selectedBullet;
        public Sprite nonSelectedBullet;

        public Image light;
        public GameObject fader;
        public Image bg;

        /// <summary>
        /// Reassigned on every enabling, so it refers to the store enabled last.
        /// </summary>
        public static GunStoreViewController Instance;

        SpriteAttacher heroSpriteAttatcher;

        Sprite[] guns;

        public void OnEnable()
        {
            Instance = this;
            fader.SetActive(true);
            LoadBackground();
            // The event is static, so the handler stays registered after the object is disabled
            // until CloseView removes it.
            ScrollRectSnapController.pageChanged += PageChanged;
            // The price is the current page's, which the snap controller keeps between openings and
            // UnlockRandomGun charges.
            UpdateUnlockPrices(scrollRectSnapController.currentPage);
            videoRewardCoinText.text = "+" + Drasavo.MrGun.Utils.Configs.VideoAdsReward.ToString();
            guns = GameViewController.Instance.viewController.iconsRef.guns;
            SetPlayer();
            FlicerLight();
            SoundController.Instance.PalayUIOpenSound();
        }

        void LoadBackground()
        {
            int enemyId = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level);
            // Enemy ID 1 maps to sprite 0. With 4 backgrounds, enemy 5 wraps back to sprite 0.
            int bgSpriteId = (enemyId - 1) % GameViewController.Instance.viewController.iconsRef.bg.Length;

            Sprite bgSprite = GameViewController.Instance.viewController.iconsRef.bg[bgSpriteId];
            bg.sprite = bgSprite;
        }

        void FlicerLight()
        {
            // A zero-duration fade sets alpha to 0 at once, so each flicker restarts from dark
            // before bouncing up over 1.5 seconds.
            light.DOFade(0, 0);
            light.DOFade(1, 1.5f).SetEase(Ease.OutBounce);
        }

        void SetPlayer()
        {
            foreach (PlayerAnimationController h in heros)
            {
                h.gameObject.SetActive(false);
            }

            // HeroID is wrapped by the hero count so that it always names an existing object; the
            // loop above has already hidden the others.
            heros[GameState.SharedInstance.HeroID % heros.Length].gameObject.SetActive(true);
            PlayerAnimationController player = heros[GameState.SharedInstance.HeroID % heros.Length];
            player.SetAnimState(HeroState.Idle.ToString());
            player.heroAnim.loop = true;

            // UpdateHeroGun writes to the attacher cached here, so SetPlayer has to run before it.
            heroSpriteAttatcher = player.GetComponent<SpriteAttacher>();

            UpdateHeroGun();

            SoundController.Instance.PalayButtonTapSound();
        }

        public void UpdateHeroGun()
        {
            // Besides swapping the sprite on this preview, the gun ID goes to the game view so the
            // in-game hero uses the same gun.
            heroSpriteAttatcher.sprite = guns[GameState.SharedInstance.GunID % guns.Length];
            heroSpriteAttatcher.Initialize(true);
            GameViewController.Instance.UpdateGun(GameState.SharedInstance.GunID);
        }

        public void UnlockRandom()
        {
            GameController.SharedInstance.gunStoreController.UnlockRandomGun();
            SoundController.Instance.PalayButtonTapSound();
        }

        public void BackClicked()
        {
            GameViewController.Instance.viewController.OpenView(Views.MainMenu);
        }

        public void CloseView()
        {
            ScrollRectSnapController.pageChanged -= PageChanged;            
            this.gameObject.SetActive(false);
            SoundController.Instance.PalayUICloseSound();
        }

        public void PageChanged(int pageNumber)
        {
            // The page number indexes scrollBullets directly, so it must be below their count.
            UpdateScrollBullets(pageNumber);
            UpdateLightCoLor(pageNumber);
            UpdateUnlockPrices(pageNumber);
            FlicerLight();
        }

        public void UpdateLightCoLor(int pageNumber)
        {
            // Only pages 0 to 2 have colours; any other page keeps the previous light colour.
            if(pageNumber == 0)
            {
                light.color = new Color((235f / 255), (215f / 255), (116f / 255));
            }
            else if (pageNumber == 1)
            {
                light.color = new Color((105f / 255), (240f / 255), (243f / 255));
            }
            else if (pageNumber == 2)
            {
                light.color = new Color((235f / 255), (110f / 255), (128f / 255));
            }
        }

        public void UpdateUnlockPrices(int pageNumber)
        {
            // Matches the per-page prices UnlockRandomGun charges. A page other than 0 to 2 leaves
            // the text unchanged.
            if (pageNumber == 0)
            {
                unlockCoinsText.text = Drasavo.MrGun.Utils.Configs.GunsPage1Price.ToString();
            }
            else if (pageNumber == 1)
            {
                unlockCoinsText.text = Drasavo.MrGun.Utils.Configs.GunsPage2Price.ToString();
            }
            else if (pageNumber == 2)
            {
                unlockCoinsText.text = Drasavo.MrGun.Utils.Configs.GunsPage3Price.ToString();
            }
        }

        void UpdateScrollBullets(int pageNumber)
        {
            foreach(Image b in scrollBullets)
            {
                b.sprite = nonSelectedBullet;
            }
            scrollBullets[pageNumber].sprite = selectedBullet;
        }

        public void RewardedVideoSuccessCallback()
        {
            StartCoroutine(GiveReward());
        }

        public IEnumerator GiveReward()
        {
            // The coin animation starts 0.1 seconds after the ad success callback, from the reward
            // text's position.
            yield return new WaitForSeconds(0.1f);
            GameViewController.Instance.viewController.coinCollectorView.AnimateReward(Drasavo.MrGun.Utils.Configs.VideoAdsReward, videoRewardCoinText.transform.position);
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
