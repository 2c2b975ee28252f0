/*
 * Checks start-up from the launch to the main menu. A new data folder shows level 1, best 0 and
 * 500 coins, and a second start over the same folder keeps changed state instead of seeding it
 * again. With internet off no PlayFab line is logged, and the menu is still reached. Title data
 * from a JSON file is saved on one start and used on the next. A metadata URL takes three starts
 * to take effect: one saves the URL, the next downloads and caches the file, the third reads it.
 */
using System.IO;
using System.Linq;
using Drasavo.MrGun.DataLoader;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using UnityStandIn;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartReachesTheMainMenuWithTheFirstLaunchState()
	{
		string data = Harness.Fresh(internet: true);
		Harness.StartGame();
		Assert.Equal("1", Harness.Text("Level"));
		Assert.Equal("BEST : 0", Harness.Text("BestScore"));
		Assert.Equal("500", Harness.Text("Coins"));
		Assert.Contains("Play", Harness.Text("buttons"));

		// A second start on the same data folder shows the same menu, without seeding the state again.
		GameState.SharedInstance.Coins = 650;
		Harness.Fresh(data, internet: true);
		Harness.StartGame();
		Assert.Equal("650", Harness.Text("Coins"));
		Assert.Equal("1", Harness.Text("Level"));
	}

	[Fact]
	public void WithNoInternetTheStartStillReachesTheMenu()
	{
		Harness.Fresh(internet: false);
		string log = Harness.Log(Harness.StartGame);
		Assert.DoesNotContain("PlayFab", log);
		Assert.Equal(Views.MainMenu, GameViewController.Instance.viewController.currentView);
		Assert.Equal("BEST : 0", Harness.Text("BestScore"));
	}

	/// <summary>
	/// Writes the JSON into its own new folder and returns its path for Harness.Fresh's titleData
	/// argument.
	/// </summary>
	static string TitleData(string json)
	{
		string file = Path.Combine(Harness.NewDataPath(), "titleData.json");
		File.WriteAllText(file, json);
		return file;
	}

	[Fact]
	public void RemoteSettingsSavedOnOneStartAreUsedOnTheNext()
	{
		string title = TitleData("{\"AdsConfigs\": \"VideoAdsReward:55,ForceAdsDeathCount:6\", \"GunsUnlockPrice\": \"GunsPage1Price:333\", \"CharacterUnlockPrice\": \"1234\"}");
		string data = Harness.Fresh(titleData: title, internet: true);
		Harness.StartGame();
		// The first start still uses the default 40. The remote 55 only shows after the next
		// start.
		Assert.Equal(40, Configs.VideoAdsReward);

		Harness.Fresh(data, titleData: title, internet: true);
		Harness.StartGame();
		Assert.Equal(6, Configs.ForceAdsDeathCount);
		Player.Press("GunStore");
		Assert.Equal("333", Harness.Text("UnlockPrice"));
		// Both the saved page 1 price and the saved video reward appear on the store screen after
		// the second start.
		Assert.Equal("+55", Harness.Text("VideoReward"));
		Player.Press("Back");
		Player.Press("Outfits");
		Assert.Equal("1234", Harness.Text("UnlockPrice"));
	}

	[Fact]
	public void MetadataIsDownloadedEncryptedAndReadOnTheNextStart()
	{
		string bundled = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Files", "metaData.txt"));
		string meta = Path.Combine(Harness.NewDataPath(), "meta.txt");
		File.WriteAllText(meta, bundled.Replace("0,1,50,4,5,0,Soldier", "0,1,50,4,5,0,Rookie"));
		string title = TitleData("{\"MetaDataFilePath\": \"file://" + meta + "\"}");

		string data = Harness.Fresh(titleData: title, internet: true);
		Harness.StartGame();
		Harness.Fresh(data, titleData: title, internet: true);
		Harness.StartGame();
		// Two seconds let the download finish, which caches the file but keeps "Soldier" for this
		// session.
		Player.Wait(2);
		string cached = MetaLoader.GetPathForDownloadMeta();
		Assert.True(File.Exists(cached));
		string stored = File.ReadAllText(cached);
		// The cached file holds neither the new name nor a section header in plain text, so it was
		// stored encrypted.
		Assert.DoesNotContain("Rookie", stored);
		Assert.DoesNotContain("[ENEMIES]", stored);
		Assert.Equal("Soldier", GameController.SharedInstance.gameMetadata.GetEnemyData(0).Name);

		Harness.Fresh(data, titleData: title, internet: true);
		Harness.StartGame();
		Assert.Equal("Rookie", GameController.SharedInstance.gameMetadata.GetEnemyData(0).Name);
	}
}
