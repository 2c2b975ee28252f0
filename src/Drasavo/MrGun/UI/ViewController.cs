/*
 * Central view switcher. It tracks a single currentView and routes open and close requests to the
 * matching controllers on GameController.SharedInstance. ReviveGame and AppRating open on top
 * without closing the current view. AppRating is never recorded as currentView, and closing it
 * leaves currentView unchanged. The class also holds references to the scene's view controllers,
 * plays the headshot popup, and refreshes a coin label from GameState.
 */
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Drasavo.MrGun.UI
{
	public class ViewController : MonoBehaviour {
		public CoinCollectorView coinCollectorView;
		public MainMenuViewController mainMenuViewController;
		public GamePlayViewController gamePlayViewController;
		public ReviveGameViewController reviveGameViewController;
		public GameOverViewController gameOverViewController;
		public GunStoreViewController gunStoreViewController;
		public HerosStoreViewController herosStoreViewController;
		public InfoDialogController infoDialogController;
		public ShopViewController shopViewController;
		public SettingsViewController settingsViewController;
		public AppRatingViewController appRatingViewController;
		public UIIconsRef iconsRef;
		public Text CoinsText;

		public Views currentView;
		public Text headShot;
		

		public void OpenView(Views view) {
			// Opening the view that is already current does nothing, so its controller's Open is
			// not called twice.
			if (view == currentView) {
				return;
			}

			// For example, going from GamePlay to ReviveGame leaves GamePlay open and makes
			// ReviveGame current. Opening GamePlay later closes ReviveGame, sets currentView to
			// None, then opens GamePlay and records it.
			if (currentView != Views.None && view != Views.ReviveGame && view != Views.AppRating) { 
				CloseView(currentView);
			}

			// Views.None has no case, so OpenView(None) only closes the current view.
			switch (view) {
				case Views.GamePlay: 
					GameController.SharedInstance.gamePlayController.Open ();
					break;
				case Views.MainMenu:
					GameController.SharedInstance.mainMenuController.Open ();
					break;
				case Views.ReviveGame:
					GameController.SharedInstance.reviveGameController.Open();
					break;
				case Views.GameOver:
					GameController.SharedInstance.gameOverController.Open ();
					break;
				case Views.GunStore:
					GameController.SharedInstance.gunStoreController.Open ();
					break;
				case Views.HerosStore:
					GameController.SharedInstance.herosStoreController.Open();
					break;
				case Views.Shop:
					GameController.SharedInstance.shopController.Open ();
					break;
				case Views.Settings:
					GameController.SharedInstance.settingsController.Open ();
					break;
				case Views.AppRating:
					GameController.SharedInstance.appRatingController.Open();
					break;
			}

			// Leaving currentView alone means the view under the rating dialog can still be closed
			// normally afterwards.
			if (view != Views.AppRating) {
				currentView = view;
			}
		}

		public void CloseView(Views view) {
			switch (view) {
				case Views.GamePlay: 
					GameController.SharedInstance.gamePlayController.CloseView();
					break;
				case Views.MainMenu:
					GameController.SharedInstance.mainMenuController.CloseView();
					break;
				case Views.ReviveGame:
					GameController.SharedInstance.reviveGameController.CloseView();
					break;
				case Views.GameOver:
					GameController.SharedInstance.gameOverController.CloseView ();
					break;
				case Views.GunStore:
					GameController.SharedInstance.gunStoreController.CloseView ();
					break;
				case Views.HerosStore:
					GameController.SharedInstance.herosStoreController.CloseView();
					break;
				case Views.Shop:
					GameController.SharedInstance.shopController.CloseView ();
					break;
				case Views.Settings:
					GameController.SharedInstance.settingsController.CloseView ();
					break;
				case Views.AppRating:
					GameController.SharedInstance.appRatingController.CloseView();
					break;
			}

			// This resets to None even when the closed view was not the current one, so callers
			// should close only currentView or an overlay.
			if (view != Views.AppRating) {
				currentView = Views.None;
			}
		}

		public bool AppRatingViewOpened() {
			return GameController.SharedInstance.appRatingController.IsOpen();
		}

		public void HeadShotUI()
		{
			// Resets scale, colour and position first, because the previous run left the text
			// faded out and moved up. The text then rises from y 250 to 300 over 1.5s. Meanwhile
			// the sequence scales it in over 0.25s, holds for 1.25s, and fades it over 0.5s, about
			// 2s in all.
			headShot.transform.localScale = new Vector3(0, 0, 0);
			headShot.color = new Color(1, 1, 1, 1);
			headShot.transform.localPosition = new Vector3(0, 250, 0);
			headShot.transform.DOLocalMoveY(300, 1.5f).SetEase(Ease.OutCubic);
			Sequence mySequence = DOTween.Sequence();
			mySequence.Append(headShot.transform.DOScale(new Vector3(1f, 1f, 1f), 0.25f));
			mySequence.AppendInterval(1.25f);
			mySequence.Append(headShot.DOFade(0, 0.5f));
			mySequence.Play();
		}

		public void RefreshCoinsText() {
			// Coins reads from storage, so the label shows the persisted total.
			CoinsText.text = GameState.SharedInstance.Coins.ToString();
		}
		

	}
}
