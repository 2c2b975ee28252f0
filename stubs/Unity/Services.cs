// Stand-in for the Unity engine: time, screen, input, logging, application, prefs, resources, JSON, WWW, analytics, scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;
using UnityStandIn;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum TouchPhase { }

	public static class Time
	{
		/// <summary>
		/// Both always give Player.FrameTime, 0.02 seconds, while outside FixedUpdate Unity's
		/// deltaTime is the measured length of the previous frame.
		/// </summary>
		public static float deltaTime => Player.FrameTime;
		public static float fixedDeltaTime => Player.FrameTime;
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed portrait sizes; Unity reports the real screen or window.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Input
	{
		internal static bool tapped;
		public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
	}

	public static class Debug
	{
		static void Write(object message)
		{
			var o = Console.Out;
			o.WriteLine(message == null ? "Null" : message.ToString());
			o.Flush();
		}
		public static void Log(object message) => Write(message);
		/// <summary>
		/// Warnings and errors go to standard output exactly like Log, with no severity marked,
		/// unlike Unity's console.
		/// </summary>
		public static void LogWarning(object message) => Write(message);
		public static void LogError(object message) => Write(message);
	}

	public static class Application
	{
		public static string persistentDataPath => Settings.DataPath;
		public static string temporaryCachePath => Settings.CachePath;
		/// <summary>
		/// The platform and the identifier are fixed values here; Unity reports the device the
		/// player runs on and the project's bundle identifier.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string identifier => "com.example.shootinggame";
		public static NetworkReachability internetReachability =>
			Settings.Internet ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		/// <summary>
		/// This only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Settings.DeviceId;
	}

	// Values live in memory and the whole file <data path>/prefs.json is written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static Dictionary<string, string> V { get { if (values == null) Load(); return values; } }

		internal static void Load()
		{
			values = new Dictionary<string, string>();
			string file = Path.Combine(Settings.DataPath, "prefs.json");
			if (!File.Exists(file)) return;
			try
			{
				using var doc = JsonDocument.Parse(File.ReadAllText(file));
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
				}
			}
			catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message); }
		}

		static void Write()
		{
			using var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (var p in V)
					w.WriteString(p.Key, p.Value);
				w.WriteEndObject();
			}
			File.WriteAllBytes(Path.Combine(Settings.DataPath, "prefs.json"), ms.ToArray());
		}

		public static string GetString(string key, string defaultValue) => V.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetString(string key, string value) { V[key] = value ?? ""; Write(); }
		public static bool HasKey(string key) => V.ContainsKey(key);
		public static void DeleteKey(string key) { if (V.Remove(key)) Write(); }
		public static void Save() => Write();
	}

	// Loads from the folder Resources beside the running assembly: path.* as a TextAsset, path.asset as JSON onto a ScriptableObject.
	public static class Resources
	{
		static string Find(string path, bool asset)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			if (asset) return File.Exists(full + ".asset") ? full + ".asset" : null;
			return Directory.GetFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")).OrderBy(f => f.EndsWith(".asset")).ThenBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				string a = Find(path, true);
				if (a == null) return null;
				var so = ScriptableObject.CreateInstance(type);
				so.name = Path.GetFileName(path);
				JsonUtility.FromJsonOverwrite(File.ReadAllText(a), so);
				return so;
			}
			// Any type other than TextAsset or ScriptableObject gives null, while Unity also loads
			// prefabs, textures and other assets.
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			string f = Find(path, false);
			return f == null ? null : new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
		}

		/// <summary>
		/// The body is empty; Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	// Public fields, by System.Text.Json; invalid JSON throws ArgumentException as Unity's does.
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
		};

		static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
				if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute), false))
					info.Properties.RemoveAt(i);
		}

		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrWhiteSpace(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			try { return JsonSerializer.Deserialize(json, type, options); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrWhiteSpace(json)) return;
			try
			{
				using var doc = JsonDocument.Parse(json);
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					var f = objectToOverwrite.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(objectToOverwrite, p.Value.Deserialize(f.FieldType, options));
				}
			}
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
		}

	}

	// file:// is read at once; http(s) only on this machine (loopback), fetched in the background; any other host is refused.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<(byte[], string)> fetch;
		byte[] data;
		string err;

		public WWW(string url)
		{
			this.url = url;
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) { err = "malformed URL"; return; }
			if (uri.IsFile)
			{
				try { data = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception e) { err = "Cannot read " + uri.LocalPath + ": " + e.Message; }
			}
			else if (uri.Scheme != "http" && uri.Scheme != "https") err = "unsupported URL";
			else if (!uri.IsLoopback) err = "host not on this machine";
			else fetch = Task.Run(async () =>
			{
				try
				{
					using var r = await client.GetAsync(uri);
					byte[] b = await r.Content.ReadAsByteArrayAsync();
					return r.IsSuccessStatusCode ? (b, (string)null) : (b, (int)r.StatusCode + " " + r.ReasonPhrase);
				}
				catch (Exception e) { return ((byte[])null, e.Message); }
			});
		}

		public string url { get; }
		public bool isDone => fetch == null || fetch.IsCompleted;
		public override bool keepWaiting => !isDone;
		void Sync() { if (fetch != null && fetch.IsCompleted && data == null && err == null) (data, err) = fetch.Result; }
		public string error { get { Sync(); return err; } }
		public byte[] bytes { get { Sync(); return data ?? new byte[0]; } }
		public void Dispose() { }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, null);
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			// Events are only written to the log and always answer Ok; nothing is sent to Unity
			// Analytics.
			Debug.Log("Analytics: " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Takes effect at the end of the frame.
		public static void LoadScene(string sceneName)
		{
			if (!Engine.scenes.ContainsKey(sceneName))
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
			else Engine.pendingScene = sceneName;
		}
	}
}
