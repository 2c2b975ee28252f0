// Stand-in for the Unity engine: the player loop (frames, messages, coroutines, invokes, destroys, scene loads), the settings and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityStandIn
{
	public static class Player
	{
		public const float FrameTime = 0.02f;

		public static void AddScene(string name, Action build) => Engine.scenes[name] = build;

		public static void Start(string firstScene)
		{
			Settings.Ensure();
			UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
			Frame();
		}

		public static void Frame() => Engine.Frame();

		public static void Wait(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Tap()
		{
			Input.tapped = true;
			Frame();
		}

		public static bool Press(string name, int index = 0)
		{
			var button = Engine.Live<Button>().Where(b => b.name == name && b.isActiveAndEnabled && b.interactable).Skip(index).FirstOrDefault();
			if (button == null) return false;
			try { button.onClick.Invoke(); }
			catch (Exception e) { Engine.LogException(e); }
			Frame();
			return true;
		}

		public static bool Drag(string name, float dx)
		{
			var go = GameObject.Find(name);
			if (go == null) return false;
			var data = new PointerEventData(null) { pressPosition = new Vector2(540, 960), position = new Vector2(540 + dx, 960), delta = new Vector2(dx, 0) };
			foreach (var c in Handlers<IBeginDragHandler>(go)) Engine.Guard(() => c.OnBeginDrag(data));
			foreach (var c in Handlers<IDragHandler>(go)) Engine.Guard(() => c.OnDrag(data));
			foreach (var c in Handlers<IEndDragHandler>(go)) Engine.Guard(() => c.OnEndDrag(data));
			Frame();
			return true;
		}

		static IEnumerable<T> Handlers<T>(GameObject go) => go.GetComponents<T>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled);

		public static bool Send(string objectName, string method, string arg)
		{
			var go = GameObject.Find(objectName);
			if (go == null) return false;
			go.SendMessage(method, arg);
			return true;
		}

		public static void Pause(bool paused)
		{
			var all = Engine.behaviours.ToArray();
			foreach (var b in all) if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Engine.Send(b, "OnApplicationFocus", new object[] { !paused });
			foreach (var b in all) if (b.awoken && !b.destroyed && b.go.activeInHierarchy) Engine.Send(b, "OnApplicationPause", new object[] { paused });
		}

		public static List<string> ScreenLines()
		{
			var lines = Engine.Live<Text>().Where(t => t.isActiveAndEnabled && t.color.a > 0)
				.Select(t => t.name + ": " + t.text.Replace("\r", "").Replace("\n", "\\n")).ToList();
			lines.Add("buttons: " + string.Join(", ", Engine.Live<Button>().Where(b => b.isActiveAndEnabled && b.interactable).Select(b => b.name)));
			return lines;
		}

		public static IDisposable PrefabScope()
		{
			Engine.prefabDepth++;
			return new Scope();
		}

		sealed class Scope : IDisposable
		{
			bool closed;
			public void Dispose() { if (!closed) { closed = true; Engine.prefabDepth--; } }
		}

		public static void Reset()
		{
			foreach (var go in Engine.objects.ToArray())
				if (go.Live && go.tr.m_Parent == null) Engine.DestroyNow(go);
			foreach (var go in Engine.objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
			Engine.Clear();
			Physics2D.ResetState();
			Input.tapped = false;
			Settings.Load();
			PlayerPrefs.Load();
		}
	}

	// The settings, from environment variables, read at first use and at Player.Reset.
	static class Settings
	{
		static bool loaded;
		static string dataPath, deviceId;
		static bool internet;

		internal static void Ensure() { if (!loaded) Load(); }
		internal static string DataPath { get { Ensure(); return dataPath; } }
		internal static string CachePath { get { Ensure(); string c = Path.Combine(dataPath, "cache"); Directory.CreateDirectory(c); return c; } }
		internal static bool Internet { get { Ensure(); return internet; } }

		internal static string DeviceId
		{
			get
			{
				Ensure();
				if (deviceId != null) return deviceId;
				string file = Path.Combine(dataPath, "device-id");
				if (File.Exists(file)) deviceId = File.ReadAllText(file).Trim();
				if (string.IsNullOrEmpty(deviceId)) File.WriteAllText(file, deviceId = Guid.NewGuid().ToString("N"));
				return deviceId;
			}
		}

		internal static void Load()
		{
			loaded = true;
			string p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			dataPath = Path.GetFullPath(string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData") : p);
			Directory.CreateDirectory(Path.Combine(dataPath, "cache"));
			deviceId = null;
			internet = Environment.GetEnvironmentVariable("UNITY_INTERNET") != "none";
			UnityEngine.Random.Seed(int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out int seed) ? seed : (int?)null);
		}
	}

	sealed class Invocation
	{
		internal MonoBehaviour b;
		internal string method;
		internal double due;
	}

	// The world: live objects in creation order, the behaviours, and the frame's passes.
	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static readonly List<UnityEngine.Coroutine> routines = new List<UnityEngine.Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(UnityEngine.Object o, double due)> destroys = new List<(UnityEngine.Object, double)>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		// The stand-in services' answers (server, ads), given on a later frame than the call that asked.
		internal static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly object[] none = new object[0];
		internal static int frame, serial, prefabDepth;
		internal static double now;
		internal static bool loading;
		internal static string pendingScene;

		internal static void Clear()
		{
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); colliders.Clear(); bodies.Clear();
			routines.Clear(); invokes.Clear(); destroys.Clear(); later.Clear();
			frame = 0; now = 0; loading = false; pendingScene = null;
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (var go in objects.ToArray())
				if (go.Live && go.activeInHierarchy)
					foreach (var c in go.comps.ToArray()) if (c is T t && !c.destroyed) yield return t;
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour b) { behaviours.Add(b); pendingStart.Add(b); }
			else if (c is Collider2D col) colliders.Add(col);
			else if (c is Rigidbody2D body) bodies.Add(body);
		}

		// The method Unity would call for a message: on the most derived type that declares the name, any visibility.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				if (ms.Length > 0) { found = ms; break; }
			}
			return methods[(type, name)] = found;
		}

		internal static MethodInfo Pick(MethodInfo[] ms, object[] args)
		{
			foreach (var m in ms)
			{
				var ps = m.GetParameters();
				if (ps.Length == args.Length && ps.Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(x => x)) return m;
			}
			foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static bool Send(MonoBehaviour b, string name, object[] args)
		{
			var m = Pick(Methods(b.GetType(), name), args);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
				if (r is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception e) { LogException(e); }
			return true;
		}

		internal static void Guard(Action a) { try { a(); } catch (Exception e) { LogException(e); } }

		internal static void LogException(Exception e)
		{
			var frames = (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd())
				.Where(l => l.Length > 0 && !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_") && !l.Contains("UnityStandIn.")).Take(3);
			Debug.LogError(e.GetType().Name + ": " + e.Message + string.Concat(frames.Select(l => "\n" + l)));
		}

		// Awake once the object is first active, then OnEnable while enabled.
		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Send(b, "Awake", none); }
			if (!b.destroyed && b.m_Enabled && !b.onEnabled && b.go.activeInHierarchy) { b.onEnabled = true; Send(b, "OnEnable", none); }
		}

		internal static void Activate(GameObject go)
		{
			if (!go.Live || go.deferred || !go.activeInHierarchy) return;
			foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) Wake(b);
			foreach (var ch in go.tr.m_Children.ToArray()) Activate(ch.go);
		}

		static void Deactivate(GameObject go)
		{
			foreach (var c in go.comps.ToArray())
			{
				c.Deactivated();
				if (c is MonoBehaviour b && !b.destroyed)
				{
					StopRoutines(b);
					if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable", none); }
				}
			}
			foreach (var ch in go.tr.m_Children.ToArray()) if (ch.go.activeSelfFlag) Deactivate(ch.go);
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (!go.Live || go.deferred) return;
			bool isActive = go.activeInHierarchy;
			if (wasActive && !isActive) Deactivate(go);
			else if (!wasActive && isActive) Activate(go);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (!b.go.Live || b.go.deferred || !b.go.activeInHierarchy) return;
			if (b.m_Enabled) Wake(b);
			else if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable", none); }
		}

		internal static void StopRoutines(MonoBehaviour b)
		{
			foreach (var r in routines) if (r.owner == b) r.done = true;
		}

		internal static void DestroyNow(UnityEngine.Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.Live && !go.deferred && go.activeInHierarchy) Deactivate(go);
				var all = new List<GameObject>();
				Collect(go, all);
				foreach (var g in all)
					foreach (var c in g.comps.ToArray())
						if (c is MonoBehaviour b && !b.destroyed) { StopRoutines(b); if (b.awoken && g.Live) Send(b, "OnDestroy", none); }
				go.tr.SetParentRaw(null);
				foreach (var g in all) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			}
			else if (o is Component c)
			{
				// Destroying a Transform is ignored without a word; Unity also keeps the Transform
				// but logs an error.
				if (c is Transform) return;
				if (c is MonoBehaviour b && c.go.Live)
				{
					StopRoutines(b);
					if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable", none); }
					if (b.awoken) Send(b, "OnDestroy", none);
				}
				c.go.comps.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Collect(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (var ch in g.tr.m_Children.ToArray()) Collect(ch.go, all);
		}

		static void Pass(string name)
		{
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, name, none);
		}

		static void StartPass()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in pendingStart.ToArray())
				{
					if (b.destroyed) { pendingStart.Remove(b); continue; }
					if (!b.awoken || !b.isActiveAndEnabled) continue;
					pendingStart.Remove(b);
					b.started = true;
					any = true;
					Send(b, "Start", none);
				}
			}
		}

		internal static void Frame()
		{
			Settings.Ensure();
			frame++;
			now = frame * (double)Player.FrameTime;
			StartPass();
			// Each frame runs exactly one FixedUpdate pass and one physics step of
			// Player.FrameTime, whereas Unity runs fixed steps on their own clock, none or several
			// per frame.
			Pass("FixedUpdate");
			Physics2D.Step(Player.FrameTime);
			var answers = later.ToArray();
			later.Clear();
			foreach (var a in answers) Guard(a);
			Pass("Update");
			var dueCalls = invokes.Where(i => now >= i.due - 1e-5).OrderBy(i => i.due).ToList();
			invokes.RemoveAll(i => now >= i.due - 1e-5);
			foreach (var i in dueCalls)
			{
				if (i.b.destroyed) continue;
				if (!Send(i.b, i.method, none)) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.method + " couldn't be called.");
			}
			foreach (var r in routines.ToArray()) if (r.Ready) r.Step();
			Pass("LateUpdate");
			for (var due = Due(); due.Count > 0; due = Due()) foreach (var d in due) DestroyNow(d.o);
			if (pendingScene != null) LoadScene();
			Input.tapped = false;
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			routines.RemoveAll(r => r.done);
		}

		static List<(UnityEngine.Object o, double due)> Due()
		{
			var due = destroys.Where(d => now >= d.due - 1e-5).ToList();
			destroys.RemoveAll(d => now >= d.due - 1e-5);
			return due;
		}

		// Everything not kept goes, then the scene's builder runs; Awake / OnEnable wait until it is done, then run in creation order.
		static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (var go in objects.ToArray())
				if (go.Live && go.tr.m_Parent == null && !go.kept) DestroyNow(go);
			loading = true;
			try { scenes[name](); }
			catch (Exception e) { LogException(e); }
			finally { loading = false; }
			var made = objects.Where(g => g.deferred).OrderBy(g => g.serial).ToList();
			foreach (var g in made) g.deferred = false;
			foreach (var g in made)
				if (g.Live && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) Wake(b);
		}
	}
}
