/*
 * Checks the parsing rules behind the remote settings and the metadata file. A Configs string
 * holds comma-separated Key:value pairs, spaces allowed, and only the keys it names change, except
 * HeadshotConfigs, which needs both of its keys. MetaLoader.LoadData prefers an encrypted cached
 * download at GetPathForDownloadMeta. If that file does not decrypt, it uses the bundled
 * metaData.txt. If the file decrypts but a table is missing or repeated, the load returns false,
 * and the missing-table file is deleted. Each metadata test starts with a new GameMetadata so that
 * only this load can fill it.
 */
using System.Globalization;
using System.IO;
using ConfigurationLibrary;
using Drasavo.MrGun.DataLoader;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Utils;
using Xunit;

/// <summary>
/// The rules the remote settings and the metadata download rest on: Configs' config strings and
/// MetaLoader's sections.
/// </summary>
public class ServerDataTests
{
	[Fact]
	public void ConfigStringsSetOnlyTheKeysTheyHold()
	{
		Harness.Fresh();
		Configs.AdsConfigs = "VideoAdsReward:55, ShowBanner:0,AdmobBannerID:banner-1";
		Assert.Equal(55, Configs.VideoAdsReward);
		Assert.False(Configs.ShowBanner);
		Assert.Equal("banner-1", Configs.AdmobBannerID);
		// ForceAdsDeathCount is not in the string, so it keeps 3.
		Assert.Equal(3, Configs.ForceAdsDeathCount);

		// Only the value 1 turns the banner on.
		Configs.AdsConfigs = "ShowBanner:2";
		Assert.False(Configs.ShowBanner);
		Configs.AdsConfigs = "ShowBanner:1";
		Assert.True(Configs.ShowBanner);

		Configs.GunsUnlockPriceConfigs = "GunsPage2Price:650";
		// Only page 2's price was given, so page 1 stays at 300.
		Assert.Equal(300, Configs.GunsPage1Price);
		Assert.Equal(650, Configs.GunsPage2Price);

		Configs.HeadshotConfigs = "DamageMultiplier:3,ScoreMultiplier:1.5";
		Assert.Equal(3f, Configs.HeadshotDamageMultiplier);
		Assert.Equal(1.5f, Configs.HeadshotScoreMultiplier);
		// A HeadshotConfigs string without ScoreMultiplier throws instead of keeping the old
		// value.
		Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => Configs.HeadshotConfigs = "DamageMultiplier:4");
	}

	[Fact]
	public void DottedDecimalsAreReadTheSameInACommaLocale()
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so "1.5" and the metadata's decimals must be read
		// without the current culture. The finally block puts the old culture back for the tests
		// that follow.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Harness.Fresh();
			Configs.HeadshotConfigs = "DamageMultiplier:3,ScoreMultiplier:1.5";
			Assert.Equal(1.5f, Configs.HeadshotScoreMultiplier);

			GameController.SharedInstance.gameMetadata = new GameMetadata();
			Assert.True(MetaLoader.LoadData());
			Assert.Equal(0.1f, GameController.SharedInstance.gameMetadata.GetGunData(0).FiringInterval);
			Assert.Equal(0.6f, GameController.SharedInstance.gameMetadata.GetGunData(0).BulletSpawnPoint.x);
			Assert.Equal(0.99f, GameController.SharedInstance.gameMetadata.GetCoinShopItemData(1).price);
		}
		finally
		{
			CultureInfo.CurrentCulture = old;
		}
	}

	/// <summary>
	/// Reads the metadata file copied next to the test binaries, so tests can build altered
	/// versions of it.
	/// </summary>
	static string Bundled()
	{
		return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Files", "metaData.txt"));
	}

	static bool LoadCached(string contents)
	{
		Harness.Fresh();
		GameController.SharedInstance.gameMetadata = new GameMetadata();
		// Writes the contents encrypted at the download path, so LoadData takes the cached-file
		// branch.
		File.WriteAllText(MetaLoader.GetPathForDownloadMeta(), CryptoString.Encrypt(contents));
		return MetaLoader.LoadData();
	}

	[Fact]
	public void ACachedDownloadIsDecryptedAndRead()
	{
		// Renames the first enemy row so the result shows the cached copy was read, not the
		// bundled one.
		Assert.True(LoadCached(Bundled().Replace("0,1,50,4,5,0,Soldier", "0,1,50,4,5,0,Rookie")));
		Assert.Equal("Rookie", GameController.SharedInstance.gameMetadata.GetEnemyData(0).Name);
	}

	[Fact]
	public void ACachedDownloadMissingATableIsDeleted()
	{
		string bundled = Bundled();
		// Cutting at "[SHOP]" drops that table and everything after it.
		string withoutShop = bundled.Substring(0, bundled.IndexOf("[SHOP]"));
		Assert.False(LoadCached(withoutShop));
		Assert.False(File.Exists(MetaLoader.GetPathForDownloadMeta()));
	}

	[Fact]
	public void ATableRepeatedInALaterSectionCountsTwiceAndFailsTheLoad()
	{
		string bundled = Bundled();
		// Appends a second [HEROS] section after the bundled file's last section, with one extra
		// hero row.
		string repeated = bundled + "[HEROS]\nID,HitPoints,Speed,Name,Description,GoldPrice\n3,1,4,Extra,An extra hero,1000\n[END]\n";
		Assert.False(LoadCached(repeated));
	}

	[Fact]
	public void ACachedFileThatDoesNotDecryptFallsBackToTheBundledData()
	{
		Harness.Fresh();
		GameController.SharedInstance.gameMetadata = new GameMetadata();
		// Plain text fails decryption, so the bundled first enemy, "Soldier", is loaded.
		File.WriteAllText(MetaLoader.GetPathForDownloadMeta(), "not an encrypted file");
		Assert.True(MetaLoader.LoadData());
		Assert.Equal("Soldier", GameController.SharedInstance.gameMetadata.GetEnemyData(0).Name);
	}
}
