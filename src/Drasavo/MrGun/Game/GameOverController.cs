/*
 * Plain controller for the game-over screen. Open wires itself to the scene's
 * GameOverViewController, shows it, and resets the per-session kill count and revive flag. The
 * remaining buttons either reload the scene or show a placeholder dialog.
 */
using UnityEngine;
using Drasavo.MrGun.UI;
using Drasavo.MrGun.Utils;
using UnityEngine.SceneManagement;


namespace Drasavo.MrGun.Game {
	public class GameOverController {

		GameOverViewController gameOverViewController;

		public GameOverController() {
		}

		public void Open() {
			gameOverViewController = GameViewController.Instance.viewController.gameOverViewController;
			// Open must run before CloseView, which uses the reference stored here.
			gameOverViewController.gameOverController = this;
			gameOverViewController.gameObject.SetActive (true);
			GameState.SharedInstance.enemyKilledThisSession = 0;
			GameState.SharedInstance.reviveShown = false;
		}

		public void GoToMainMenu() {
			// Reloading the scene recreates every scene object, but the static GameState instance
			// carries over.
			SceneManager.LoadScene ("GameScene");
		}

		public void OpenLeaderboard() {
			GameViewController.Instance.viewController.infoDialogController.Show ("Feature Coming Soon!");
		}

		public void OpenPromoLink() {
			GameViewController.Instance.viewController.infoDialogController.Show ("Feature Coming Soon!");
		}

		public void OpenInstagram() {
			GameViewController.Instance.viewController.infoDialogController.Show ("Feature Coming Soon!");
		}

		public void CloseView() {
			gameOverViewController.Close ();
		}
	}
}
