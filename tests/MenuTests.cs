/*
 * Drives a fresh game through the menus and checks several things: each screen opens alone and
 * Back returns to the main menu; the game-over screen shows the run and keeps a video reward when
 * left early; settings survive a restart on the same data folder; the app-rating prompt opens at
 * the right levels; and going to the background schedules reminders. `Views` and `OpenMainViews`
 * read the view controller's state. `Harness.Text` reads a visible Text by name and gives null
 * when none shows. Restarts either reuse the data path returned by `Harness.Fresh` or reload
 * GameScene after changing the saved level.
 */
using System.Linq;
using Area730.Notifications;
using Drasavo.MrGun.Database;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.UI;
using Drasavo.MrGun.Utils;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;

public class MenuTests
{
	static ViewController Views()
	{
		return GameViewController.Instance.viewController;
	}

	/// <summary>
	/// Counts how many of the seven main screens are active. The tests expect exactly one, so a
	/// screen left open under another makes them fail.
	/// </summary>
	static int OpenMainViews()
	{
		ViewController v = Views();
		return new UnityEngine.MonoBehaviour[] { v.mainMenuViewController, v.gamePlayViewController, v.gameOverViewController, v.gunStoreViewController,
			v.herosStoreViewController, v.shopViewController, v.settingsViewController }.Count(view => view.gameObject.activeSelf);
	}

	[Fact]
	public void EachMainMenuButtonOpensItsScreenAlone()
	{
		Harness.Fresh();
		Harness.StartGame();
		// Each pair is a main-menu button and the view it should open. Back must return to the
		// main menu every time.
		var screens = new[] { ("Outfits", Drasavo.MrGun.Utils.Views.HerosStore), ("GunStore", Drasavo.MrGun.Utils.Views.GunStore),
			("Settings", Drasavo.MrGun.Utils.Views.Settings), ("Shop", Drasavo.MrGun.Utils.Views.Shop) };
		foreach (var (button, view) in screens)
		{
			Assert.True(Player.Press(button));
			Assert.Equal(view, Views().currentView);
			Assert.Equal(1, OpenMainViews());
			Assert.True(Player.Press("Back"));
			Assert.Equal(Drasavo.MrGun.Utils.Views.MainMenu, Views().currentView);
			Assert.True(Views().mainMenuViewController.gameObject.activeSelf);
		}

		// BlackList leaves the main menu in place with nothing else open.
		Player.Press("BlackList");
		Assert.Equal(Drasavo.MrGun.Utils.Views.MainMenu, Views().currentView);
		Assert.Equal(1, OpenMainViews());

		Player.Press("Play");
		Assert.Equal(Drasavo.MrGun.Utils.Views.GamePlay, Views().currentView);
		Assert.Equal(1, OpenMainViews());
		// A new run starts with a score of 0.
		Assert.Equal("0", Harness.Text("Score"));
	}

	[Fact]
	public void GameOverScreenShowsTheRunAndItsButtonsWork()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("Play");
		// The score is set directly before `GameOver`. On a fresh save, the best score becomes
		// that same 35.
		GameState.SharedInstance.Score = 35;
		GameViewController.Instance.GameOver();
		Player.Wait(2.5f);
		Assert.Equal(Drasavo.MrGun.Utils.Views.GameOver, Views().currentView);
		Assert.Equal("35", Harness.Text("Score"));
		Assert.Equal("35", Harness.Text("BestScore"));
		Assert.Equal("LEVEL: 1", Harness.Text("LevelReached"));
		Assert.Equal("+40", Harness.Text("VideoReward"));

		// Each of these buttons shows the coming-soon message. 0.5 s after OK the message is gone
		// from the screen, so `Text` returns null.
		foreach (string button in new[] { "Leaderboard", "Promo", "Instagram" })
		{
			Player.Press(button);
			Assert.Equal("Feature Coming Soon!", Harness.Text("InfoText"));
			Player.Press("OK");
			Player.Wait(0.5f);
			Assert.Null(Harness.Text("InfoText"));
		}

		// The video's reward is saved whole even when the screen is left while it counts up.
		Player.Press("Video");
		Player.Wait(0.5f);
		// The screen is left 0.5 s into the count-up. The score resets and the best shows as "BEST
		// : 35", yet the full 40 coins are saved.
		Player.Press("MainMenu");
		Player.Wait(1);
		Assert.Equal(Drasavo.MrGun.Utils.Views.MainMenu, Views().currentView);
		Assert.Equal(0, GameState.SharedInstance.Score);
		Assert.Equal("BEST : 35", Harness.Text("BestScore"));
		Assert.Equal(540, GameState.SharedInstance.Coins);
	}

	[Fact]
	public void SettingsTogglesAreSavedAndShown()
	{
		// The data path is kept so the second `Fresh` reuses it, like a restart that keeps saved
		// settings.
		string data = Harness.Fresh();
		Harness.StartGame();
		Player.Press("Settings");
		Assert.Equal("ON", Harness.Text("MusicOn"));
		Assert.Equal("ON", Harness.Text("SoundOn"));
		Player.Press("Music");
		Player.Press("Sound");
		// With music off the ON label is hidden, so `Text` finds nothing.
		Assert.Null(Harness.Text("MusicOn"));
		Assert.Equal("OFF", Harness.Text("MusicOff"));
		Assert.Equal("OFF", Harness.Text("SoundOff"));
		Assert.Equal(0f, SoundController.Instance.musicSource.volume);

		Harness.Fresh(data);
		Harness.StartGame();
		Assert.Equal(0f, SoundController.Instance.musicSource.volume);
		Player.Press("Settings");
		Assert.Equal("OFF", Harness.Text("MusicOff"));
		Player.Press("Music");
		Assert.Equal("ON", Harness.Text("MusicOn"));
		// Turning music back on restores a volume of 0.45.
		Assert.Equal(0.45f, SoundController.Instance.musicSource.volume);

		// Sound is still off: no effect plays, whichever player asks; switched on, they play again.
		SoundController.Instance.PlayGunFire(0);
		Assert.DoesNotContain(SoundController.Instance.soundsSources, source => source.isPlaying);
		Player.Press("Sound");
		Player.Wait(1);
		SoundController.Instance.PlayGunFire(0);
		Assert.Contains(SoundController.Instance.soundsSources, source => source.isPlaying);
	}

	/// <summary>
	/// Sets the saved level and reloads GameScene so the main menu opens anew with that level. The
	/// 1 s wait lets the load finish.
	/// </summary>
	static void ReloadAtLevel(int level)
	{
		GameState.SharedInstance.Level = level;
		SceneManager.LoadScene("GameScene");
		Player.Wait(1);
	}

	[Fact]
	public void AppRatingOpensAtFiveTimesTheLaterCountUntilRated()
	{
		Harness.Fresh();
		Harness.StartGame();
		Assert.False(Views().AppRatingViewOpened());

		// With the later count at 1, level 5 equals five times the count, so the prompt opens over
		// the main menu.
		ReloadAtLevel(5);
		Assert.True(Views().AppRatingViewOpened());
		Assert.Equal(Drasavo.MrGun.Utils.Views.MainMenu, Views().currentView);
		Assert.True(Views().mainMenuViewController.gameObject.activeSelf);
		Player.Press("Later");
		Player.Wait(0.5f);
		Assert.False(Views().AppRatingViewOpened());
		// Later raises the count from 1 to 2.
		Assert.Equal(2, DatabaseManager.GetInt("AppRatingLaterCount", 1));

		// Five times the count is now 10, so level 5 shows nothing and level 10 opens the prompt.
		ReloadAtLevel(5);
		Assert.False(Views().AppRatingViewOpened());
		ReloadAtLevel(10);
		Assert.True(Views().AppRatingViewOpened());
		string log = Harness.Log(() => Player.Press("RateUs"));
		// Rating opens the store page through `OpenURL`, as the log shows.
		Assert.Contains("OpenURL: market://details?id=", log);

		// This reloads at the same level 10, but after rating the prompt stays closed.
		SceneManager.LoadScene("GameScene");
		Player.Wait(1);
		Assert.False(Views().AppRatingViewOpened());
	}

	[Fact]
	public void GoingToTheBackgroundSchedulesTheDay1And3And7Reminders()
	{
		Harness.Fresh();
		Harness.StartGame();
		// Pause, resume, pause: the second pause still leaves exactly three reminders, not six.
		Player.Pause(true);
		Player.Pause(false);
		Player.Pause(true);
		Assert.Equal(new[] { 1, 2, 3 }, AndroidNotifications.Scheduled.Select(n => n.ID));
		// The delays are in milliseconds: 86400000 is one day, 259200000 is three days and
		// 604800000 is seven days.
		Assert.Equal(new long[] { 86400000, 259200000, 604800000 }, AndroidNotifications.Scheduled.Select(n => n.Delay));
		Assert.Equal("Battle awaits in the Arena!", AndroidNotifications.Scheduled[0].Body);
		Assert.All(AndroidNotifications.Scheduled, n => Assert.Equal("GUN MASTER!", n.Title));
	}
}
