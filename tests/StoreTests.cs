/*
 * Drives the gun store, hero store, coin shop and purchase restore through button presses on the
 * running game and checks coins, selections and info texts. Harness.Fresh starts with 500 coins. A
 * page 1 gun unlock takes 300, a page 2 gun unlock 500 and a hero unlock 1000. StoreStandIn.Paid
 * decides whether a shop purchase is declined or goes through. HeldGun compares the player's
 * attached sprite with the icon sprites by reference, to show the selected gun is also the one in
 * the hero's hands.
 */
using System.Linq;
using System.Reflection;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.UI;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// This helper takes the name Views, so a reference to the Views enum in this class has to be
	/// fully qualified.
	/// </summary>
	static ViewController Views()
	{
		return GameViewController.Instance.viewController;
	}

	static Sprite HeldGun()
	{
		return GameViewController.Instance.player.GetComponent<SpriteAttacher>().sprite;
	}

	[Fact]
	public void GunStoreSelectsInformsUnlocksAndTurnsPages()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("GunStore");
		Assert.Same(Views().iconsRef.guns[0], HeldGun());

		// The held gun's button opens its info panel; Close and the half-second wait dismiss it
		// before the next press.
		Player.Press("Gun0");
		Assert.Equal("Gun 1", Harness.Text("GunName"));
		Assert.Equal("10", Harness.Text("GunDamage"));
		Assert.Equal("1", Harness.Text("GunBullets"));
		Player.Press("Close");
		Player.Wait(0.5f);

		Player.Press("Gun4");
		Assert.StartsWith("This gun is locked.", Harness.Text("InfoText"));
		Player.Press("OK");
		Player.Wait(0.5f);

		// Unlock picks a gun on the current page. The range 1..8 is page 1 without gun 0, and the
		// 300 price takes the coins from 500 to 200. The unlocked gun is selected and held at
		// once.
		string log = Harness.Log(() => Player.Press("Unlock"));
		int gun = GameState.SharedInstance.GunID;
		Assert.InRange(gun, 1, 8);
		Assert.True(GameState.SharedInstance.IsUnlockedGun(gun));
		Assert.Equal(200, GameState.SharedInstance.Coins);
		Assert.Same(Views().iconsRef.guns[gun], HeldGun());
		Assert.Contains("Analytics: Gun Selected GP", log);

		// Back to the first gun: it is unlocked, so its button selects it.
		Player.Press("Gun0");
		Assert.Equal(0, GameState.SharedInstance.GunID);
		Assert.Same(Views().iconsRef.guns[0], HeldGun());

		GunStoreViewController store = Views().gunStoreViewController;
		// A drag of -500 snaps to the second page, index 1. That changes the unlock price to 500,
		// swaps the page bullet sprites and tints the light.
		Player.Drag("GunPages", -500);
		Assert.Equal(1, store.scrollRectSnapController.currentPage);
		Assert.Equal("500", Harness.Text("UnlockPrice"));
		Assert.Same(store.selectedBullet, store.scrollBullets[1].sprite);
		Assert.Same(store.nonSelectedBullet, store.scrollBullets[0].sprite);
		// Only the green channel is compared, to 3 decimals: 240/255 is about 0.941.
		Assert.Equal(new Color(105f / 255, 240f / 255, 243f / 255).g, store.light.color.g, 3);

		Player.Press("Unlock");
		// 200 coins is under the 500 price, so nothing is taken.
		Assert.StartsWith("Not engough Gold", Harness.Text("InfoText"));
		Assert.Equal(200, GameState.SharedInstance.Coins);

		// Reopened, the store is still on that page and shows the price Unlock takes.
		Player.Press("OK");
		Player.Press("Back");
		Player.Wait(1);
		Player.Press("GunStore");
		Assert.Equal("500", Harness.Text("UnlockPrice"));
	}

	[Fact]
	public void AFullyUnlockedPageTakesNoCoins()
	{
		Harness.Fresh();
		Harness.StartGame();
		for (int id = 1; id <= 8; id++)
			GameState.SharedInstance.UnlockGun(id);
		Player.Press("GunStore");
		Player.Press("Unlock");
		Assert.StartsWith("All Guns here are UNLOCKED", Harness.Text("InfoText"));
		Assert.Equal(500, GameState.SharedInstance.Coins);
	}

	[Fact]
	public void HeroStoreUnlocksSelectsAndPutsTheHeroInTheGame()
	{
		Harness.Fresh();
		Harness.StartGame();
		Player.Press("Outfits");
		// The selected hero's button does nothing; a locked one says so.
		Player.Press("Hero0");
		// The selected hero's button sets no info text at all.
		Assert.Null(Harness.Text("InfoText"));
		Assert.Equal(0, GameState.SharedInstance.HeroID);
		Player.Press("Hero1");
		Assert.StartsWith("This hero is locked.", Harness.Text("InfoText"));
		Player.Press("OK");
		Player.Wait(0.5f);
		Player.Press("Unlock");
		Assert.StartsWith("Not engough Gold", Harness.Text("InfoText"));
		Player.Press("OK");
		Player.Wait(0.5f);

		// 2500 coins cover the hero price; the unlock takes 1000, leaving 1500, and picks hero 1
		// or 2.
		GameState.SharedInstance.Coins = 2500;
		Player.Press("Unlock");
		int hero = GameState.SharedInstance.HeroID;
		Assert.InRange(hero, 1, 2);
		Assert.Equal(1500, GameState.SharedInstance.Coins);
		Assert.True(Views().herosStoreViewController.heros[hero].gameObject.activeSelf);

		Player.Press("HeroInfo" + hero);
		Assert.Equal(GameController.SharedInstance.gameMetadata.GetHeroData(hero).Name, Harness.Text("HeroName"));
		Player.Press("Close");
		Player.Wait(0.5f);

		Player.Press("Back");
		// Leaving the store puts the chosen hero on the in-game player.
		Assert.Equal(hero, GameViewController.Instance.player.heroId);
		Assert.Equal(Drasavo.MrGun.Utils.Views.MainMenu, Views().currentView);

		// The new hero walks in, and plays as the first one did.
		Player.Wait(3);
		Player.Press("Play");
		PlayTests.ShootAt(PlayTests.Body);
		Player.Wait(3);
		Assert.Equal(5, GameState.SharedInstance.Score);
	}

	/// <summary>
	/// Counts the lines on the screen listing that begin with "Name: ", one for each shop cell.
	/// </summary>
	static int Cells()
	{
		return Harness.Screen().Count(l => l.StartsWith("Name: "));
	}

	[Fact]
	public void ShopPurchasesAreDeclinedUnlessTheStoreIsPaid()
	{
		Harness.Fresh(internet: true);
		Harness.StartGame();
		Player.Press("Shop");
		Assert.Equal(5, Cells());
		Assert.Contains("Cost: 1.99", Harness.Screen());
		// With StoreStandIn.Paid false, the purchase is declined and the coins stay at 500.
		Player.Press("Buy", 1);
		Assert.Equal("Purchase Failed: PaymentDeclined", Harness.Text("InfoText"));
		Player.Press("OK");
		Player.Wait(0.5f);
		Assert.Equal(500, GameState.SharedInstance.Coins);

		StoreStandIn.Paid = true;
		// Once Paid is set, buying item 1 adds 500 coins. The two second wait lets the purchase
		// and its analytics lines finish inside the captured log.
		string log = Harness.Log(() => { Player.Press("Buy", 1); Player.Wait(2); });
		Assert.Equal(1000, GameState.SharedInstance.Coins);
		Assert.Contains("Analytics: Purchase Successfull GP", log);
		Assert.Contains("GameAnalytics: business USD 99 ", log);

		// Item 0 removes ads: the flag turns on, the banner hides and its cell leaves the list, so
		// 5 cells become 4.
		Player.Press("Buy", 0);
		Player.Wait(0.5f);
		Assert.True(GameState.SharedInstance.RemoveAd);
		Assert.False(PaisaPlugin.Instance.IsBannerShown());
		Assert.Equal(4, Cells());
	}

	[Fact]
	public void RestoreGivesRemoveAdsBackOnANewInstall()
	{
		Harness.Fresh(internet: true);
		Harness.StartGame();
		Player.Press("Settings");
		// Before anything is bought, Restore grants nothing.
		Player.Press("Restore");
		Assert.False(GameState.SharedInstance.RemoveAd);
		Player.Press("Back");
		StoreStandIn.Paid = true;
		Player.Press("Shop");
		Player.Press("Buy", 0);
		Assert.True(GameState.SharedInstance.RemoveAd);

		// A new install: the store still owns the product and the server has seen its receipt.
		Harness.Fresh(internet: true, keepStore: true);
		Harness.StartGame();
		Assert.False(GameState.SharedInstance.RemoveAd);
		Player.Press("Settings");
		string log = Harness.Log(() => Player.Press("Restore"));
		Assert.True(GameState.SharedInstance.RemoveAd);
		Assert.Contains("Analytics: Purchase Successfull GP", log);
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void AReceiptTheServerRefusesShowsThePurchaseFailed()
	{
		Harness.Fresh(internet: true);
		Harness.StartGame();
		// Reads the non-public static m_StoreController through reflection to get the live product
		// for IAP ID 1.
		IStoreController store = (IStoreController)typeof(IAPController).GetField("m_StoreController", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Product product = store.products.WithID(Drasavo.MrGun.Utils.Constants.IAPIDs[1]);
		// Sets the read-only receipt through reflection to one whose payload signature is empty.
		// ProcessPurchase is then called directly, without a store purchase.
		typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"t1\",\"Payload\":\"{\\\"json\\\":\\\"{}\\\",\\\"signature\\\":\\\"\\\"}\"}");
		GameController.SharedInstance.iapController.ProcessPurchase(new PurchaseEventArgs(product));
		// One frame lets the failure message reach the info text. The coins stay at 500 because
		// nothing was granted.
		Player.Frame();
		Assert.StartsWith("Purchae Failed!", Harness.Text("InfoText"));
		Assert.Equal(500, GameState.SharedInstance.Coins);
	}
}
