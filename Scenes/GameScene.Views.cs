// The project's own scene (its screens), built in code in place of the Unity scene file, with blank placeholder art.
using System;
using System.Collections.Generic;
using Drasavo.MrGun.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneParts;

public static partial class GameScene
{
	// Every screen starts inactive: the code opens them. A top bar (level progress, coins) stays over all of them.
	static ViewController MakeViews(Transform canvas)
	{
		var vc = Ui("ViewController", canvas).AddComponent<ViewController>();
		// The icon sprites are made before any screen because HeroStore reads icons.HeroImages
		// while it builds its buttons. The counts follow the items built below: 27 guns (three
		// pages of nine) and 3 heroes, so HeroImages[0..2] exist when HeroStore indexes them.
		var icons = vc.iconsRef = Ui("Icons", canvas).AddComponent<UIIconsRef>();
		icons.bg = Blanks(5, 1080, 1920);
		icons.guns = Blanks(27, 120, 60);
		icons.bullets = Blanks(27, 30, 10);
		icons.ShopItemsImage = Blanks(5, 150, 150);
		icons.HeroImages = Blanks(3, 200, 300);
		icons.heroGadgetPlacholdeHolder = Blank(1, 1);

		// The level bar, its level text and the coin text sit directly on the canvas rather than
		// in a screen, so they stay visible whichever screen is active. The same Slider and Text
		// objects are handed to the menu, gameplay, game-over and store screens, so every one of
		// them writes into this single top bar.
		var bar = MakeSlider(canvas, "LevelProgress", 0, 1, 0, 860);
		var level = MakeText(bar.transform, "Level", "1");
		var coins = vc.CoinsText = MakeText(canvas, "Coins", "0", 400, 860);
		// The coin icon sits just left of the coin count (x 320 against 400, both at y 860). It
		// becomes the coin collector's finalPos.
		var coinIcon = MakeImage(canvas, "CoinIcon", 320, 860);

		var menu = vc.mainMenuViewController = View<MainMenuViewController>(canvas, "MainMenu");
		menu.levelSlider = bar;
		menu.leveltText = level;
		menu.coinsText = coins;
		menu.bestScoreText = MakeText(menu.transform, "BestScore", "BEST : 0", 0, 700);
		// Each handler here is a method on the menu component, so MakeButton stores it as a
		// persistent listener bound to this menu.
		MakeButton(menu.transform, "Play", menu.Play, 0, -300);
		MakeButton(menu.transform, "Outfits", menu.OutfitsClicked, -300, -600);
		MakeButton(menu.transform, "GunStore", menu.GunStoreClicked, -100, -600);
		MakeButton(menu.transform, "Settings", menu.SettingsClicked, 100, -600);
		MakeButton(menu.transform, "Shop", menu.ShopClicked, 300, -600);
		MakeButton(menu.transform, "BlackList", menu.BlackListClicked, 0, -800);

		// GamePlay also takes the ViewController because it stores the headshot text on vc, not on
		// the gameplay screen.
		vc.gamePlayViewController = GamePlay(canvas, vc, bar, level, coins);
		vc.reviveGameViewController = Revive(canvas);
		vc.gameOverViewController = GameOver(canvas, coins);
		vc.gunStoreViewController = GunStore(canvas);
		vc.herosStoreViewController = HeroStore(canvas, coins, icons);
		vc.shopViewController = Shop(canvas, coins);
		vc.settingsViewController = Settings(canvas, coins);
		vc.appRatingViewController = AppRating(canvas);
		vc.infoDialogController = InfoDialog(canvas);

		// The collector gets five inactive coin images, and its animCoin prefab is set later in
		// Build. finalPos is the coin icon above, in the top bar.
		var collector = vc.coinCollectorView = Ui("CoinCollector", canvas).AddComponent<CoinCollectorView>();
		collector.finalPos = coinIcon.transform;
		collector.icons = new List<GameObject>();
		for (int i = 0; i < 5; i++) collector.icons.Add(MakeImage(collector.transform, "Coin" + i, active: false).gameObject);
		return vc;
	}

	/// <summary>
	/// Every screen is created inactive. A component added to an inactive object does not run Awake
	/// until the object is activated, so the fields the builders assign afterwards are already set
	/// when the screen first wakes.
	/// </summary>
	static T View<T>(Transform canvas, string name) where T : Component => Ui(name, canvas, active: false).AddComponent<T>();

	/// <summary>
	/// The background is made first, so the fader, a later sibling, draws over it. The fader starts
	/// inactive at 60% opacity. Returning one image and writing the other through out lets a caller
	/// fill both fields in one statement.
	/// </summary>
	static Image Background(Component view, out GameObject fader)
	{
		var bg = MakeImage(view.transform, "Background");
		fader = MakeImage(view.transform, "Fader", alpha: 0.6f, active: false).gameObject;
		return bg;
	}

	/// <summary>
	/// The lambda makes the listener's target a closure rather than a Unity object, so Listen adds
	/// it at run time. PaisaPlugin.Instance is therefore read only on a click, not while the scene
	/// is built.
	/// </summary>
	static UnityAction RewardedVideo(Action success, Action failure, Action skip) => () => PaisaPlugin.Instance.ShowRewardedVideo(success, failure, skip);

	static GamePlayViewController GamePlay(Transform canvas, ViewController vc, Slider bar, Text level, Text coins)
	{
		var v = View<GamePlayViewController>(canvas, "GamePlay");
		v.levelSlider = bar;
		v.levelText = level;
		v.coinsText = coins;
		v.scoreText = MakeText(v.transform, "Score", "0", 0, 700);
		v.levelAppearance = Ui("LevelAppearance", v.transform);
		v.bossAppearance = Ui("BossAppearance", v.transform);
		var boss = v.bossAppearance.transform;
		// The fifth argument is alpha, so the boss icon, heart, bar background and name are built
		// fully transparent. The completed text below is transparent and also inactive.
		v.bossIcon = MakeImage(boss, "BossIcon", -140, 250, 0);
		v.heart = MakeImage(boss, "Heart", -300, 860, 0);
		v.bosshealthBarBG = MakeImage(boss, "HealthBar", 0, 860, 0);
		v.bossHealthSlider = MakeSlider(boss, "BossHealth", 0, 1, 0, 860);
		v.bossNameText = MakeText(boss, "BossName", "", 0, 800, 0);
		v.levelCompletedText = MakeText(v.transform, "LevelCompleted", "LEVEL COMPLETED", 0, 300, 0);
		v.levelCompletedText.gameObject.SetActive(false);
		// The headshot text belongs to the ViewController but lives under the gameplay screen, so
		// it shows only while that screen is active. Its zero scale keeps it invisible even after
		// its colour changes.
		vc.headShot = MakeText(v.transform, "HeadShot", "HEADSHOT!", 0, 250, 0);
		vc.headShot.transform.localScale = Vector3.zero;
		return v;
	}

	// The countdown empties in 5 s (sliderSpeed 0.2 a second), after the cancel button shows at 3 s.
	static ReviveGameViewController Revive(Transform canvas)
	{
		var v = View<ReviveGameViewController>(canvas, "ReviveGame");
		// Made before the other children, this 80% fader lies behind the text and buttons. The
		// countdown slider starts full: value 1 of a maximum of 1.
		MakeImage(v.transform, "Fader", alpha: 0.8f);
		MakeText(v.transform, "Revive", "CONTINUE?", 0, 300);
		v.loadingSlider = MakeSlider(v.transform, "Countdown", 1);
		v.sliderSpeed = 0.2f;
		v.intervalToEnableCancelBtn = 3;
		// This lambda is added at run time and reads v.reviveGameController on each click. That
		// field is not set here, so it must be filled before the first click.
		v.watchVideoBtn = MakeButton(v.transform, "Video", () => v.reviveGameController.ShowVideo(), 0, -300).gameObject;
		v.cancelReviveBtn = MakeButton(v.transform, "Cancel", v.CancelReviveClicked, 0, -600).gameObject;
		return v;
	}

	static GameOverViewController GameOver(Transform canvas, Text coins)
	{
		var v = View<GameOverViewController>(canvas, "GameOver");
		var t = v.transform;
		v.scoreText = MakeText(t, "Score", "0", 0, 500);
		v.beatScoreText = MakeText(t, "BestScore", "0", 0, 400);
		v.levelText = MakeText(t, "LevelReached", "", 0, 300);
		v.coisnText = coins;
		var video = MakeButton(t, "Video", RewardedVideo(v.RewardedVideoSuccessCallback, v.RewardedVideoFailureCallback, v.RewardedVideoSkipCallback), 0, -200);
		v.videoBtnImagePos = video.transform;
		v.adsCoinsText = MakeText(video.transform, "VideoReward", "");
		MakeButton(t, "MainMenu", v.GoToMainMenu, 0, -450);
		MakeButton(t, "Leaderboard", v.OpenLeaderboard, -250, -650);
		MakeButton(t, "Promo", v.OpenPromoLink, 0, -650);
		MakeButton(t, "Instagram", v.OpenInstagram, 250, -650);
		return v;
	}

	// Three hero models for a store; the store shows the chosen one.
	static PlayerAnimationController[] Models(Transform parent)
	{
		var a = new PlayerAnimationController[3];
		// All three models are placed at (0, 200) and start inactive. Each gets its own
		// SkeletonAnimation and Glock-slot SpriteAttacher from Animated.
		for (int i = 0; i < 3; i++) a[i] = Animated(Ui("HeroModel" + i, parent, 0, 200, false));
		return a;
	}

	// A store item: its icon, frame, and the selected and unlocked backgrounds the item's script switches on.
	static void Item(Transform button, out Image icon, out Image boundary, out Image selected, out Image unlocked)
	{
		// Sibling order sets drawing order: the selected and unlocked backgrounds come first, so
		// the frame and icon draw over them.
		selected = MakeImage(button, "Selected", active: false);
		unlocked = MakeImage(button, "Unlocked", active: false);
		boundary = MakeImage(button, "Boundary");
		icon = MakeImage(button, "Icon");
		icon.color = new Color(0.2f, 0.2f, 0.2f);
	}

	/// <summary>
	/// Returns the label inside the button, not the button, so a store can rewrite the price or
	/// reward text while clicks go to call.
	/// </summary>
	static Text Labelled(Transform parent, string name, UnityAction call, float x, float y, string label) =>
		MakeText(MakeButton(parent, name, call, x, y).transform, label, "");

	// Three pages of nine guns under GunPages' content, one page a screen wide; a swipe on GunPages turns them.
	static GunStoreViewController GunStore(Transform canvas)
	{
		var v = View<GunStoreViewController>(canvas, "GunStore");
		var t = v.transform;
		v.bg = Background(v, out v.fader);
		v.light = MakeImage(t, "Light", 0, 500, 0);
		v.heros = Models(t);
		MakeButton(t, "Back", v.BackClicked, -450, 750);
		v.unlockCoinsText = Labelled(t, "Unlock", v.UnlockRandom, -250, -750, "UnlockPrice");
		v.videoRewardCoinText = Labelled(t, "Video", RewardedVideo(v.RewardedVideoSuccessCallback, v.RewardedVideoFailureCallback, v.RewardedVideoSkipCallback), 250, -750, "VideoReward");
		var pages = Ui("GunPages", t, 0, -250);
		var snap = v.scrollRectSnapController = pages.AddComponent<ScrollRectSnapController>();
		snap.content = (RectTransform)Ui("Content", pages.transform).transform;
		v.gunButtons = new GunButtonViewController[27];
		for (int p = 0; p < 3; p++)
		{
			// Page p sits at x = p × 1080, so pages 0, 1 and 2 start at 0, 1080 and 2160, one
			// screen width apart.
			var page = Ui("Page" + p, snap.content, p * 1080).transform;
			for (int k = 0; k < 9; k++)
			{
				// Column k % 3 and row k / 3 lay the nine buttons out in a 3 × 3 grid: k 0 lands
				// at (−300, 200), k 4 at (0, 0) and k 8 at (300, −200). The button gets no handler
				// yet because its GunButtonViewController does not exist; Listen adds Clicked
				// afterwards.
				var b = MakeButton(page, "Gun" + (p * 9 + k), null, (k % 3 - 1) * 300, (1 - k / 3) * 200);
				var gun = v.gunButtons[p * 9 + k] = b.gameObject.AddComponent<GunButtonViewController>();
				// The id equals the array index p × 9 + k, so page 1's middle button is gun 13.
				gun.id = p * 9 + k;
				Item(b.transform, out gun.gunImage, out gun.boundary, out gun.selectedBg, out gun.unlockedBg);
				Listen(b, gun.Clicked);
			}
		}
		// The three page dots sit at x −60, 0 and 60. Only the first gets the selected sprite,
		// matching page 0 at x 0.
		v.selectedBullet = Blank(20, 20);
		v.nonSelectedBullet = Blank(20, 20);
		v.scrollBullets = new Image[3];
		for (int p = 0; p < 3; p++)
		{
			v.scrollBullets[p] = MakeImage(t, "Dot" + p, (p - 1) * 60, -550);
			v.scrollBullets[p].sprite = p == 0 ? v.selectedBullet : v.nonSelectedBullet;
		}

		// The info dialog is an inactive screen nested in the gun store, so it can show only while
		// the store is active.
		var info = v.gunInfoViewController = View<GunInfoViewController>(t, "GunInfo");
		info.fader = MakeImage(info.transform, "Fader", alpha: 0);
		var panel = info.UITransform = Ui("Panel", info.transform).transform;
		info.gunName = MakeText(panel, "GunName", "", 0, 300);
		info.gunDesc = MakeText(panel, "GunDescription", "", 0, 200);
		info.gunDamage = MakeText(panel, "GunDamage", "", 0, 100);
		info.gunBullets = MakeText(panel, "GunBullets", "", 0, 0);
		info.gunImage = MakeImage(panel, "GunImage", 0, -150);
		MakeButton(panel, "Close", info.Close, 0, -350);
		return v;
	}

	static HerosStoreViewController HeroStore(Transform canvas, Text coins, UIIconsRef icons)
	{
		var v = View<HerosStoreViewController>(canvas, "HerosStore");
		var t = v.transform;
		v.bg = Background(v, out v.fader);
		v.light = MakeImage(t, "Light", 0, 500, 0);
		v.coinsText = coins;
		v.heros = Models(t);
		MakeButton(t, "Back", v.BackClicked, -450, 750);
		v.unlockCoinsText = Labelled(t, "Unlock", v.UnlockRandom, -250, -750, "UnlockPrice");
		v.videoRewardCoinText = Labelled(t, "Video", RewardedVideo(v.RewardedVideoSuccessCallback, v.RewardedVideoFailureCallback, v.RewardedVideoSkipCallback), 250, -750, "VideoReward");
		v.heroButtons = new HeroSelectBtnViewController[3];
		for (int i = 0; i < 3; i++)
		{
			// A C# for loop shares one variable i across all iterations, so a lambda capturing i
			// would read 3 after the loop. Copying it to id gives each info button its own value.
			int id = i;
			var b = MakeButton(t, "Hero" + i, null, (i - 1) * 300, -350);
			var hero = v.heroButtons[i] = b.gameObject.AddComponent<HeroSelectBtnViewController>();
			hero.id = i;
			Item(b.transform, out hero.heroImage, out hero.boundary, out hero.selectedBg, out hero.unlockedBg);
			hero.heroImage.sprite = icons.HeroImages[i];
			Listen(b, hero.Clicked);
			MakeButton(b.transform, "HeroInfo" + i, () => v.ShowHeroInfo(id), 100, 100);
		}

		var info = v.heroInfoDialogController = View<HeroInfoDialogController>(t, "HeroInfo");
		var panel = Ui("Panel", info.transform).transform;
		// These fields are written by reflection, so each name must match a field exactly. For an
		// unknown name GetField returns null and SetValue then throws. This fader starts inactive,
		// unlike the other dialogs' faders.
		SetField(info, "fader", MakeImage(info.transform, "Fader", alpha: 0, active: false));
		SetField(info, "UITransform", panel);
		SetField(info, "name", MakeText(panel, "HeroName", "", 0, 300));
		SetField(info, "desc", MakeText(panel, "HeroDescription", "", 0, 200));
		SetField(info, "heroImage", MakeImage(panel, "HeroImage"));
		MakeButton(panel, "Close", info.Close, 0, -350);
		return v;
	}

	static ShopViewController Shop(Transform canvas, Text coins)
	{
		var v = View<ShopViewController>(canvas, "Shop");
		v.bg = Background(v, out v.fader);
		v.coinsText = coins;
		v.itemsContainer = Ui("Items", v.transform).transform;
		MakeButton(v.transform, "Back", v.BackClicked, -450, 750);
		return v;
	}

	static SettingsViewController Settings(Transform canvas, Text coins)
	{
		var v = View<SettingsViewController>(canvas, "Settings");
		v.bg = Background(v, out v.fader);
		v.coinsText = coins;
		var music = MakeButton(v.transform, "Music", v.MusicClicked, 0, 200).transform;
		// Both the ON and OFF labels start active at the button's centre; nothing here hides
		// either one.
		v.musicOn = MakeText(music, "MusicOn", "ON").gameObject;
		v.musicOff = MakeText(music, "MusicOff", "OFF").gameObject;
		var sound = MakeButton(v.transform, "Sound", v.SoundClicked, 0, 0).transform;
		v.soundOn = MakeText(sound, "SoundOn", "ON").gameObject;
		v.soundOff = MakeText(sound, "SoundOff", "OFF").gameObject;
		MakeButton(v.transform, "Restore", v.RestoreClicked, 0, -200);
		MakeButton(v.transform, "Back", v.BackClicked, -450, 750);
		return v;
	}

	static AppRatingViewController AppRating(Transform canvas)
	{
		var v = View<AppRatingViewController>(canvas, "AppRating");
		v.fader = MakeImage(v.transform, "Fader", alpha: 0);
		var panel = v.UITransform = Ui("Panel", v.transform).transform;
		v.heading = MakeText(panel, "Heading", "ENJOYING THE GAME?", 0, 200);
		v.Detail = MakeText(panel, "Detail", "Tell us with a rating!", 0, 100);
		MakeButton(panel, "Later", v.LaterButtonPressed, -200, -200);
		MakeButton(panel, "RateUs", v.RateUsPressed, 200, -200);
		return v;
	}

	static InfoDialogController InfoDialog(Transform canvas)
	{
		var v = View<InfoDialogController>(canvas, "InfoDialog");
		v.fader = MakeImage(v.transform, "Fader", alpha: 0);
		var panel = v.UITransform = Ui("Panel", v.transform).transform;
		v.desc = MakeText(panel, "InfoText", "", 0, 100);
		MakeButton(panel, "OK", v.Close, 0, -200);
		return v;
	}
}
