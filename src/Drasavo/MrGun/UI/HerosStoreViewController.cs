/*
 * Runs the hero store screen. Each enabling shows only the selected hero in an idle loop holding
 * the selected gun, picks a background from the level's enemy, and fills the coin, price and
 * reward texts. Unlocking is handed to HerosStoreController, which calls back into SetPlayer when
 * the selection changes. ShowHeroInfo opens the info dialog with the hero's metadata. BackClicked
 * passes the chosen hero to the game view before returning to the main menu, and the rewarded
 * video callbacks animate a coin reward after 0.1 seconds or show a notice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Drasavo.MrGun.Game;

using Spine.Unity.Modules;
using Drasavo.MrGun.Utils;
using Drasavo.MrGun.Data;
using DG.Tweening;

namespace Drasavo.MrGun.UI
{ 

public class HerosStoreViewController : MonoBehaviour
{
    public static HerosStoreViewController Instance;

    public Text coinsText;
    public Text unlockCoinsText;
    public Text videoRewardCoinText;
    public PlayerAnimationController[] heros;
    public HeroSelectBtnViewController[] heroButtons;
    public GameObject fader;
        public Image light;
    public Image bg;

    public HeroInfoDialogController heroInfoDialogController;
    SpriteAttacher heroSpriteAttatcher;


    public void Start()
    {
            // Unity runs Start once, after the first OnEnable, so Instance is still unset during
            // that first OnEnable.
            Instance = this;
    }

    public void OnEnable()
    {
        SetPlayer();
        fader.SetActive(true);

        LoadBackground();

        // Coins are read once per enabling; nothing in this class refreshes the text afterwards.
        coinsText.text = GameState.SharedInstance.Coins.ToString();
        unlockCoinsText.text = Configs.CharacterUnlockPrice.ToString();
        videoRewardCoinText.text = "+" + Configs.VideoAdsReward.ToString();
        FlicerLight();
            SoundController.Instance.PalayUIOpenSound();
    }

        void LoadBackground()
        {
            int enemyId = GameController.SharedInstance.gameMetadata.GetEnemyIdAtLevel(GameState.SharedInstance.Level);
            // Same mapping as the gun store: enemy ID minus one, wrapped by the background count,
            // so enemy 1 uses sprite 0.
            int bgSpriteId = (enemyId - 1) % GameViewController.Instance.viewController.iconsRef.bg.Length;

            Sprite bgSprite = GameViewController.Instance.viewController.iconsRef.bg[bgSpriteId];
            bg.sprite = bgSprite;
        }

        public void SetPlayer()
        {
            // Only the object whose index equals HeroID, wrapped as in the lookup below, is
            // activated.
            for (int i = 0; i < heros.Length; i++)
            {
                GameObject h = heros[i].gameObject;
                h.SetActive(i == GameState.SharedInstance.HeroID % heros.Length);
            }

            // With 3 heroes, HeroID 4 selects index 1, the same object the loop above left active.
            PlayerAnimationController player = heros[GameState.SharedInstance.HeroID % heros.Length];
            player.SetAnimState(HeroState.Idle.ToString());
            player.heroAnim.loop = true;

            // UpdateGun writes to the attacher cached here, so it needs a prior SetPlayer.
            heroSpriteAttatcher = player.GetComponent<SpriteAttacher>();

            UpdateGun();

            SoundController.Instance.PalayButtonTapSound();

        }

        public void UpdateGun()
        {
            // The gun ID wraps by the icon count; with 9 icons, GunID 10 shows icon 1.
            int id = GameState.SharedInstance.GunID % GameViewController.Instance.viewController.iconsRef.guns.Length;
            Sprite gun = GameViewController.Instance.viewController.iconsRef.guns[id];
            heroSpriteAttatcher.sprite = gun;
            heroSpriteAttatcher.Attach();
            heroSpriteAttatcher.Initialize(true);
        }

        public void UnlockRandom()
    {
        GameController.SharedInstance.herosStoreController.UnlockRandomHero();
    }

    public void BackClicked()
    {
            // The game view receives the chosen hero before the main menu opens.
            GameViewController.Instance.UpdateHero(GameState.SharedInstance.HeroID);
            GameViewController.Instance.viewController.OpenView(Views.MainMenu);
    }

    public void CloseView()
    {
            ScrollRectSnapController.pageChanged -= PageChanged;
            this.gameObject.SetActive(false);
            SoundController.Instance.PalayUICloseSound();
        }

        void FlicerLight()
        {
            light.DOFade(0, 0);
            light.DOFade(1,1.5f).SetEase(Ease.OutBounce);
        }

        public void ShowHeroInfo(int id)
        {
            HeroData hero = GameController.SharedInstance.gameMetadata.GetHeroData(id);
            // The hero's own ID, not the argument, picks the dialog image.
            heroInfoDialogController.Show(hero.Name, hero.Description, hero.ID);
        }

        public void PageChanged(int pageNumber)
    {
        
    }

    public void RewardedVideoSuccessCallback()
    {
        StartCoroutine(GiveReward());
    }

    public IEnumerator GiveReward()
    {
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
