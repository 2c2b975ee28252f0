using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Drasavo.MrGun.Game;
using Drasavo.MrGun.Server;
using UnityStandIn;
using Xunit;

// The engine stand-in is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from nothing: a new data folder, the engine stand-in reset, and the game's own
/// singletons dropped, as a fresh process would have them.
/// </summary>
static class Harness
{
	public static string NewDataPath()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	static readonly Dictionary<FieldInfo, object> configDefaults = typeof(Drasavo.MrGun.Utils.Configs)
		.GetFields(BindingFlags.Static | BindingFlags.NonPublic).ToDictionary(f => f, f => f.GetValue(null));

	public static string Fresh(string dataPath = null, string titleData = null, bool internet = false, bool keepStore = false)
	{
		dataPath = dataPath ?? NewDataPath();
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("UNITY_INTERNET", internet ? null : "none");
		Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "7");
		Environment.SetEnvironmentVariable("PLAYFAB_TITLE_DATA", titleData);
		Player.Reset();
		SetStatic(typeof(GameState), "sharedInstance", null);
		SetStatic(typeof(GameController), "sharedInstance", null);
		SetStatic(typeof(ServerController), "sharedInstance", null);
		SetStatic(typeof(EventController), "sharedInstance", null);
		SetStatic(typeof(IAPController), "m_StoreController", null);
		SetStatic(typeof(IAPController), "m_StoreExtensionProvider", null);
		ScrollRectSnapController.pageChanged = null;
		// Configs' setters change its static defaults too: a new process starts from the built-in ones.
		foreach (KeyValuePair<FieldInfo, object> field in configDefaults)
			field.Key.SetValue(null, field.Value);
		// The stand-ins' own memory of a process: store, server, device and ad switches.
		UnityEngine.Purchasing.StoreStandIn.Paid = false;
		if (!keepStore)
		{
			// A reinstall keeps what the store and the server know; a new test starts without it.
			UnityEngine.Purchasing.StoreStandIn.Owned.Clear();
			((HashSet<string>)typeof(PlayFab.PlayFabClientAPI).GetField("usedReceipts", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		}
		Area730.Notifications.AndroidNotifications.Scheduled.Clear();
		GoogleMobileAds.Api.AdsStandIn.FailLoads = false;
		GoogleMobileAds.Api.AdsStandIn.SkipNextVideo = false;
		return dataPath;
	}

	public static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	static bool registered;

	/// <summary>
	/// Loads the scenes as the example does and plays until the main menu shows.
	/// </summary>
	public static void StartGame()
	{
		if (!registered)
		{
			SceneList.Register();
			registered = true;
		}
		Player.Start("LoadingScene");
		Player.Wait(3);
	}

	public static List<string> Screen()
	{
		return Player.ScreenLines();
	}

	/// <summary>
	/// The text of the visible Text object of that name.
	/// </summary>
	public static string Text(string name)
	{
		string prefix = name + ": ";
		string line = Player.ScreenLines().FirstOrDefault(l => l.StartsWith(prefix));
		return line == null ? null : line.Substring(prefix.Length);
	}

	/// <summary>
	/// Captures what the game logs while the action runs.
	/// </summary>
	public static string Log(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return writer.ToString();
	}
}
