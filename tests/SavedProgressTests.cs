/*
 * Checks what DatabaseManager and GameState keep across a restart. Harness.Fresh returns the data
 * folder it sets up, and passing that folder back starts a new session over the same files. These
 * tests show that values come back through the encoding, that Level and BestScore only go up, that
 * unlocked lists keep their order, and that progress made through the menus and a play returns on
 * the next start.
 */
using System.IO;
using Drasavo.MrGun.Database;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityStandIn;
using Xunit;

public class SavedProgressTests
{
	[Fact]
	public void DatabaseValuesComeBackThroughTheEncodingAndAreNotPlainInThePrefs()
	{
		// The returned folder path is what lets a later Fresh(data) act as the next launch over
		// the same files.
		string data = Harness.Fresh();
		DatabaseManager.SetInt("PlayerCoins", 4321);
		DatabaseManager.SetString("MetaDataFilePath", "file:///meta.txt");
		DatabaseManager.SetFloat("DamageMultiplier", 2.5f);
		DatabaseManager.SetBool("RemoveAds", true);

		// A new process reads the same file.
		Harness.Fresh(data);
		Assert.Equal(4321, DatabaseManager.GetInt("PlayerCoins"));
		Assert.Equal("file:///meta.txt", DatabaseManager.GetString("MetaDataFilePath"));
		Assert.Equal(2.5f, DatabaseManager.GetFloat("DamageMultiplier"));
		Assert.True(DatabaseManager.GetBool("RemoveAds"));
		// A key that was never written returns the default passed in, here 7.
		Assert.Equal(7, DatabaseManager.GetInt("Missing", 7));
		// Nothing set the banner ID in this fresh session, so it still holds its built-in default.
		Assert.Equal("YOUR_ADMOB_BANNER_ID", Configs.AdmobBannerID);

		// Reads prefs.json as raw text. Neither the key name nor the values may appear, which
		// shows they were stored encoded.
		string prefs = File.ReadAllText(Path.Combine(data, "prefs.json"));
		Assert.DoesNotContain("PlayerCoins", prefs);
		Assert.DoesNotContain("4321", prefs);
		Assert.DoesNotContain("meta.txt", prefs);
	}

	[Fact]
	public void LevelAndBestScoreOnlyRise()
	{
		Harness.Fresh();
		GameState state = GameState.SharedInstance;
		state.Level = 4;
		// Setting a lower level is ignored, so 4 stays.
		state.Level = 2;
		Assert.Equal(4, state.Level);

		// Raising Score also raises BestScore. Setting Score to 0 and then 40 keeps 120 as the
		// best, and a direct lower BestScore is ignored as well.
		state.Score = 120;
		Assert.Equal(120, state.BestScore);
		state.Score = 0;
		state.Score = 40;
		Assert.Equal(40, state.Score);
		Assert.Equal(120, state.BestScore);
		state.BestScore = 10;
		Assert.Equal(120, state.BestScore);
	}

	[Fact]
	public void UnlockedGunsAndHerosAreThereForAFreshGameState()
	{
		string data = Harness.Fresh();
		GameState state = GameState.SharedInstance;
		Assert.True(state.IsUnlockedGun(0));
		Assert.True(state.IsUnlockedHero(0));
		Assert.True(state.IsUnlockedHero(state.HeroID));
		// The unlocked lists come back in the order the IDs were added: [0, 13] and [0, 2].
		state.UnlockGun(13);
		state.UnlockHero(2);
		state.GunID = 13;

		Harness.Fresh(data);
		GameState again = GameState.SharedInstance;
		// A new GameState object is built for the new session, so the values below must come from
		// storage.
		Assert.NotSame(state, again);
		Assert.Equal(new[] { 0, 13 }, again.UnlockedGuns);
		Assert.Equal(new[] { 0, 2 }, again.UnlockedHeros);
		Assert.Equal(13, again.GunID);
		Assert.False(again.IsUnlockedGun(5));
	}

	[Fact]
	public void ProgressMadeInTheGameComesBackOnTheNextStart()
	{
		string data = Harness.Fresh();
		Harness.StartGame();
		Player.Press("GunStore");
		// Unlocking takes 300 of the 500 starting coins, which leaves the 200 checked after the
		// restart.
		Player.Press("Unlock");
		int gun = GameState.SharedInstance.GunID;
		Player.Press("Back");
		Player.Press("Settings");
		// Sound is pressed once from its default, so IsSFXEnabled must come back false.
		Player.Press("Sound");
		Player.Press("Back");
		Player.Press("Play");
		PlayTests.ShootAt(PlayTests.Body);
		Player.Wait(1);
		Assert.Equal(5, GameState.SharedInstance.Score);
		GameViewController.Instance.GameOver();
		Player.Wait(2.5f);
		Assert.Equal(Views.GameOver, GameViewController.Instance.viewController.currentView);

		Harness.Fresh(data);
		Harness.StartGame();
		Assert.Equal("BEST : 5", Harness.Text("BestScore"));
		Assert.Equal("200", Harness.Text("Coins"));
		Assert.Equal("1", Harness.Text("Level"));
		Assert.Equal(gun, GameState.SharedInstance.GunID);
		Assert.True(GameState.SharedInstance.IsUnlockedGun(gun));
		Assert.False(SoundController.Instance.IsSFXEnabled);
		Assert.Same(GameViewController.Instance.viewController.iconsRef.guns[gun], GameViewController.Instance.player.GetComponent<Spine.Unity.Modules.SpriteAttacher>().sprite);
	}
}
