/*
 * Drives a fresh game through `Harness` and `Player` and checks the ad flows: the timed banner,
 * the interstitial forced after enough level ends, rewarded videos with failed or skipped loads,
 * the revive offer, and reward calls coming from the native shell. Each test starts with
 * `Harness.Fresh` and `Harness.StartGame`, moves time with `Player.Wait`, then reads `GameState`,
 * the screen text or the captured log. `AdsStandIn.FailLoads` and `SkipNextVideo` switch ad
 * behaviour partway through a test, and `Fresh` clears them. Each reward adds 40 coins to the same
 * starting total, so 540 means one reward has been paid.
 */
using Drasavo.MrGun.Game;
using Drasavo.MrGun.UI;
using Drasavo.MrGun.Utils;
using GoogleMobileAds.Api;
using UnityStandIn;
using Xunit;

/// <summary>
/// Banner, interstitial and rewarded videos, the revive offer and the native shell's reward bridge.
/// </summary>
public class AdsTests
{
	static ViewController Views()
	{
		return GameViewController.Instance.viewController;
	}

	/// <summary>
	/// Presses Play, sets the session's kill count and calls `GameOver` directly. Passing
	/// `KillsToShowRevive` makes the loss open the revive offer instead, and the 2.5 s wait lets
	/// that screen come up before the caller checks it.
	/// </summary>
	static void ToGameOver(int killsThisSession = 0)
	{
		Player.Press("Play");
		GameState.SharedInstance.enemyKilledThisSession = killsThisSession;
		GameViewController.Instance.GameOver();
		Player.Wait(2.5f);
	}

	[Fact]
	public void TheBannerShowsTwentySecondsIntoALevelUnlessAdsAreOff()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Wait(15);
		Assert.False(PaisaPlugin.Instance.IsBannerShown());
		// The 15 s already waited plus these 6 s cross the 20-second mark, so the banner request
		// must show up in this window's log.
		string log = Harness.Log(() => Player.Wait(6));
		Assert.Contains("Trying to show Banner Ads...", log);
		Assert.True(PaisaPlugin.Instance.IsBannerShown());
		// Its ad closes and a new one loads: that one is shown too.
		BannerAdController banner = PaisaPlugin.Instance.GetComponent<BannerAdController>();
		// Calling the close handler directly plays the ad closing. The 3 s wait covers the reload,
		// and the private `adUnit` field is read by reflection to see that the new banner is
		// visible.
		banner.HandleOnAdClosed(null, System.EventArgs.Empty);
		Player.Wait(3);
		Assert.True(Harness.Get<BannerView>(banner, "adUnit").Visible);

		Harness.Fresh();
		Harness.StartGame();
		// This is set after start-up but before the 20-second mark, and the banner still never
		// shows.
		GameState.SharedInstance.RemoveAd = true;
		Player.Wait(25);
		Assert.False(PaisaPlugin.Instance.IsBannerShown());

		Harness.Fresh();
		Harness.StartGame();
		// This config string turns the banner off. `Fresh` restores `Configs`' defaults, so it
		// affects only this third game.
		Configs.AdsConfigs = "ShowBanner:0";
		Player.Wait(25);
		Assert.False(PaisaPlugin.Instance.IsBannerShown());
	}

	[Fact]
	public void AnInterstitialShowsAfterMoreEndsOfLevelThanTheForceAdCount()
	{
		Harness.Fresh();
		Harness.StartGame();
		// The first `ForceAdsDeathCount` level ends show nothing and the next one shows the ad.
		// With a count of 3, calls one to three stay quiet and the fourth shows it. After that,
		// the end-of-level counter is back at 0 and the interstitial is used up.
		for (int i = 0; i < Configs.ForceAdsDeathCount; i++)
			Assert.DoesNotContain("interstitial shown", Harness.Log(GameViewController.Instance.CheckForForceAds));
		Assert.Contains("Ads: interstitial shown", Harness.Log(GameViewController.Instance.CheckForForceAds));
		Assert.Equal(0, GameState.SharedInstance.levelCompleteOrFailed);
		Assert.False(PaisaPlugin.Instance.IsInterstitialLoaded());

		GameState.SharedInstance.RemoveAd = true;
		// This makes one more call than the ad needs, and still no ad shows with `RemoveAd` set.
		for (int i = 0; i <= Configs.ForceAdsDeathCount; i++)
			Assert.DoesNotContain("interstitial shown", Harness.Log(GameViewController.Instance.CheckForForceAds));
	}

	[Fact]
	public void AFailedAdLoadIsRetried()
	{
		Harness.Fresh();
		// Set before start-up so the first video load fails. Once it is cleared, the 6 s wait
		// gives the retry time to load.
		AdsStandIn.FailLoads = true;
		string log = Harness.Log(Harness.StartGame);
		Assert.Contains("HandleFailedToReceiveAd event received with message", log);
		Assert.False(PaisaPlugin.Instance.IsRewardedVideoLoaded());
		AdsStandIn.FailLoads = false;
		Player.Wait(6);
		Assert.True(PaisaPlugin.Instance.IsRewardedVideoLoaded());
		ToGameOver();
		Player.Press("Video");
		Player.Wait(2);
		Assert.Equal(540, GameState.SharedInstance.Coins);
	}

	[Fact]
	public void ARewardedVideoPaysOnlyWhenWatchedAndSaysWhenThereIsNone()
	{
		Harness.Fresh();
		Harness.StartGame();
		ToGameOver();
		Player.Press("Video");
		// The next video loads 2 s after a show; while it cannot, the failure callback answers.
		AdsStandIn.FailLoads = true;
		// The 2.5 s wait passes the 2 s reload, so that load fails. The watched video's reward is
		// still paid: 540.
		Player.Wait(2.5f);
		Assert.Equal(540, GameState.SharedInstance.Coins);
		Assert.Equal("540", Harness.Text("Coins"));
		Player.Press("Video");
		// With no video loaded, pressing Video shows this message, which OK then closes.
		Assert.Equal("Ads Not Available!", Harness.Text("InfoText"));
		Player.Press("OK");
		AdsStandIn.FailLoads = false;
		Player.Wait(6);

		// A skipped video pays nothing, so coins stay at 540.
		AdsStandIn.SkipNextVideo = true;
		Player.Press("Video");
		Player.Wait(2);
		Assert.Equal(540, GameState.SharedInstance.Coins);
	}

	[Fact]
	public void TheReviveOfferEndsInGameOverWhenItsCountdownEmpties()
	{
		Harness.Fresh();
		Harness.StartGame();
		// Reaching `KillsToShowRevive` kills turns the loss into the revive offer.
		ToGameOver(Configs.KillsToShowRevive);
		Assert.Equal(Drasavo.MrGun.Utils.Views.ReviveGame, Views().currentView);
		// An overlay: the play view stays open under it.
		Assert.True(Views().gamePlayViewController.gameObject.activeSelf);
		Assert.DoesNotContain("Cancel", Harness.Text("buttons"));
		// Cancel appears only after about 3 s. By 5.6 s in all, the countdown has closed the offer
		// into game over.
		Player.Wait(3.1f);
		Assert.Contains("Cancel", Harness.Text("buttons"));
		Player.Wait(2.5f);
		Assert.Equal(Drasavo.MrGun.Utils.Views.GameOver, Views().currentView);
	}

	[Fact]
	public void CancelOnTheReviveOfferLeadsToGameOver()
	{
		Harness.Fresh();
		Harness.StartGame();
		ToGameOver(Configs.KillsToShowRevive);
		// Cancel must have appeared before it can be pressed.
		Player.Wait(3.1f);
		Player.Press("Cancel");
		Assert.Equal(Drasavo.MrGun.Utils.Views.GameOver, Views().currentView);
	}

	[Fact]
	public void AWatchedVideoRevivesTheHeroWhoAimsAgain()
	{
		Harness.Fresh();
		Harness.StartGame();
		ToGameOver(Configs.KillsToShowRevive);
		// A watched video on the offer returns to play within 0.5 s, with the hero aiming and the
		// aim controller active.
		Player.Press("Video");
		Player.Wait(0.5f);
		Assert.Equal(Drasavo.MrGun.Utils.Views.GamePlay, Views().currentView);
		Assert.Equal(GamePlayState.k_aimHero, GameState.SharedInstance.getGamePlayState());
		Assert.True(GameViewController.Instance.player.aimController.gameObject.activeSelf);

		// Offered once until the game is over: the next loss goes straight to game over.
		GameViewController.Instance.GameOver();
		Player.Wait(2.5f);
		Assert.Equal(Drasavo.MrGun.Utils.Views.GameOver, Views().currentView);
	}

	[Fact]
	public void TheNativeRewardCallGivesEachScreenItsReward()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("GunStore");
		// The screen name decides which reward is paid. Each call adds 40 coins: 540, then 580,
		// 620 and 660.
		Assert.True(Player.Send("AndroidCustomAPI", "OnRewardCall", "GunStoreView"));
		Player.Wait(2);
		Assert.Equal(540, GameState.SharedInstance.Coins);
		Player.Press("Back");
		Player.Press("Outfits");
		Player.Send("AndroidCustomAPI", "OnRewardCall", "HerosStoreView");
		Player.Wait(2);
		Assert.Equal(580, GameState.SharedInstance.Coins);
		Player.Press("Back");

		ToGameOver();
		Player.Send("AndroidCustomAPI", "OnRewardCall", "GameOverView");
		Player.Wait(2);
		Assert.Equal(620, GameState.SharedInstance.Coins);
		// Calling `Module.isAdShow` with a screen name pays that screen's reward, just as the
		// native call does.
		Module.isAdShow("GameOverView");
		Player.Wait(2);
		Assert.Equal(660, GameState.SharedInstance.Coins);
		// The names are matched exactly: another spelling gives nothing.
		Player.Send("AndroidCustomAPI", "OnRewardCall", "gameOverView");
		Player.Wait(2);
		Assert.Equal(660, GameState.SharedInstance.Coins);

		Player.Press("MainMenu");
		Player.Wait(1);
		ToGameOver(Configs.KillsToShowRevive);
		Player.Wait(0.1f);
		// `ReviveGameView`'s reward revives the hero, who goes back to the aiming state.
		Player.Send("AndroidCustomAPI", "OnRewardCall", "ReviveGameView");
		Player.Wait(0.5f);
		Assert.Equal(GamePlayState.k_aimHero, GameState.SharedInstance.getGamePlayState());
	}

	[Fact]
	public void TheNativeShellIsAskedForTheRest()
	{
		Harness.Fresh();
		Harness.StartGame();
		// Each of these `Module` calls logs the Java method it invokes on the shell's assist
		// class.
		Assert.Contains("Android: com.studio.shell.assist.SDKAssist.showFailed()", Harness.Log(Module.isAdShowFailed));
		Assert.Contains("Android: com.studio.shell.assist.SDKAssist.showWin()", Harness.Log(Module.isAdShowWin));
		Assert.Contains("Android: com.studio.shell.assist.SDKAssist.onNoAd()", Harness.Log(Module.isRemoveAds));
		// `loaded` starts true, so the check below shows that `isRewardLoaded` itself returned
		// false.
		bool loaded = true;
		Assert.Contains("isIncentivizedAvailable(video)", Harness.Log(() => loaded = Module.isRewardLoaded("video")));
		Assert.False(loaded);
		Assert.Equal("40000Coins", Module.getCoinPriceStr(2));
		Assert.Equal(10000, Module.getCoinPriceInt(1));
		// Index 6 gives an empty string rather than an error.
		Assert.Equal("", Module.getCoinPriceStr(6));
	}
}
