// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Instantiate's copy, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int m_InstanceID = ++nextId;
		internal bool destroyed;
		internal string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => m_InstanceID;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.destroys.Add((obj, Engine.now + Math.Max(0, t))); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		/// <summary>
		/// Only components are searched, so T of GameObject gives null here, unlike Unity, which
		/// returns an active GameObject.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Engine.objects.ToArray())
				if (go.Live && go.activeInHierarchy)
					foreach (var c in go.comps) if (c is T t && !c.destroyed) return t;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, false, default, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, false, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, true, position, rotation);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool activeSelfFlag = true, asset, deferred, kept;
		internal readonly int serial = ++Engine.serial;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			m_Name = name;
			asset = Engine.prefabDepth > 0;
			deferred = Engine.loading && !asset;
			tr = new Transform { go = this };
			comps.Add(tr);
			if (!asset) Engine.objects.Add(this);
			foreach (var t in components) AddComponent(t);
		}

		internal bool Live => !asset && !destroyed;
		public GameObject gameObject => this;
		public Transform transform => tr;
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => activeSelfFlag && (tr.m_Parent == null || tr.m_Parent.go.activeInHierarchy);
		public bool CompareTag(string t) => m_Tag == t;

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			Engine.HierarchyChanged(this, was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = AddRaw(type);
			if (c is MonoBehaviour b && Live && !deferred && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			if (type == typeof(RectTransform)) { UseRect(); return tr; }
			if (type == typeof(Transform)) return tr;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (!asset) Engine.Register(c);
			return c;
		}

		internal void UseRect()
		{
			if (tr is RectTransform) return;
			var r = new RectTransform { go = this, m_LocalPosition = tr.m_LocalPosition, m_LocalRotation = tr.m_LocalRotation, m_LocalScale = tr.m_LocalScale, m_Parent = tr.m_Parent };
			if (r.m_Parent != null) r.m_Parent.m_Children[r.m_Parent.m_Children.IndexOf(tr)] = r;
			foreach (var ch in tr.m_Children) { ch.m_Parent = r; r.m_Children.Add(ch); }
			tr.destroyed = true;
			comps[0] = tr = r;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(this, includeInactive, l); return l.ToArray(); }
		/// <summary>
		/// Inactive parents are searched as well here, unlike Unity, whose GetComponentInParent
		/// without arguments skips components on inactive objects.
		/// </summary>
		public T GetComponentInParent<T>() { for (var t = tr; t != null; t = t.m_Parent) { var c = t.go.GetComponent<T>(); if (c != null) return c; } return default; }

		static void Collect<T>(GameObject g, bool inactive, List<T> l)
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (var c in g.comps) if (c is T t && !c.destroyed) l.Add(t);
			foreach (var ch in g.tr.m_Children.ToArray()) Collect(ch.go, inactive, l);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			if (!Live || !activeInHierarchy) return;
			object[] args = value == null ? new object[0] : new[] { value };
			bool any = false;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) any |= Engine.Send(b, methodName, args);
			if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Matches the whole name only; Unity's Find also accepts a path with '/' between names,
		/// which here finds nothing unless an object's name contains that text.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in Engine.objects.ToArray()) if (go.Live && go.m_Name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public override string name { get { return go?.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) => go.CompareTag(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		internal virtual void Deactivated() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (value != m_Enabled) { m_Enabled = value; if (this is MonoBehaviour b) Engine.EnabledChanged(b); } }
		}
		public bool isActiveAndEnabled => m_Enabled && go != null && !destroyed && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (go == null || !go.Live || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Engine.routines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.Pick(Engine.Methods(GetType(), methodName), new object[0]);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine(m.Invoke(this, null) as IEnumerator);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Invocation { b = this, method = methodName, due = Engine.now + time });
		public static void print(object message) => Debug.Log(message);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		/// <summary>
		/// Only constructs the object; Unity's CreateInstance also runs the ScriptableObject's
		/// Awake and OnEnable, which this stub never calls.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	// A running coroutine: it resumes on the frame after yield null, after WaitForSeconds in game time, or when the routine it waits for ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		int yieldFrame, kind; // kind: 0 next frame, 1 time, 2 waiting for another routine, 3 custom instruction
		double wake;
		CustomYieldInstruction custom;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready => !done && Engine.frame > yieldFrame &&
			(kind == 0 || kind == 1 && Engine.now >= wake - 1e-5 || kind == 3 && !custom.keepWaiting);

		internal void Step()
		{
			while (!done)
			{
				if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
				object cur;
				try
				{
					if (!routine.MoveNext()) { Finish(); return; }
					cur = routine.Current;
				}
				catch (Exception e) { Engine.LogException(e); Finish(); return; }
				yieldFrame = Engine.frame;
				kind = 0;
				if (cur is WaitForSeconds w) { kind = 1; wake = Engine.now + w.seconds; }
				else if (cur is CustomYieldInstruction ci) { kind = 3; custom = ci; }
				else if (cur is Coroutine c) { if (c.done) continue; kind = 2; c.waiters.Add(this); }
				else if (cur is IEnumerator e)
				{
					var child = new Coroutine(owner, e);
					Engine.routines.Add(child);
					child.Step();
					if (child.done) continue;
					kind = 2;
					child.waiters.Add(this);
				}
				return;
			}
		}

		void Finish()
		{
			done = true;
			foreach (var w in waiters.ToArray()) if (!w.done) w.Step();
			waiters.Clear();
		}
	}

	// Instantiate: new components, then serialized fields copied with references inside the copy pointed at the copies.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent, bool worldStays, bool placed, Vector3 pos, Quaternion rot)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var made = new List<GameObject>();
			GameObject root = CopyTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
			Transform rt = root.tr, st = src.tr;
			if (placed) { rt.SetParentRaw(parent); rt.position = pos; rt.rotation = rot; }
			else if (parent != null)
			{
				rt.SetParentRaw(parent);
				if (worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
			}
			else if (st.m_Parent != null) { rt.m_LocalPosition = st.position; rt.m_LocalRotation = st.rotation; rt.m_LocalScale = st.lossyScale; }
			if (!Engine.loading)
			{
				foreach (var g in made) g.deferred = false;
				Engine.Activate(root);
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
			if (g.Live) g.deferred = true;
			made.Add(g);
			if (src.tr is RectTransform) g.UseRect();
			map[src] = g;
			map[src.tr] = g.tr;
			if (parent != null) g.tr.SetParentRaw(parent.tr);
			foreach (var c in src.comps.ToArray())
				if (!(c is Transform) && !c.destroyed) map[c] = g.AddRaw(c.GetType());
			foreach (var ch in src.tr.m_Children.ToArray()) CopyTree(ch.go, g, map, made);
			return g;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var l = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						l.Add(f);
			return fieldCache[type] = l.ToArray();
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in Fields(src.GetType()))
				if (TryCopy(f.FieldType, f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
		}

		static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t.IsValueType && t.Namespace == "UnityEngine";
		static bool CustomSerializable(Type t) =>
			t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t)
			&& !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");
		static bool Element(Type t) => Plain(t) || typeof(Object).IsAssignableFrom(t) || CustomSerializable(t);

		static bool TryCopy(Type ft, object v, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (typeof(Object).IsAssignableFrom(ft)) { if (v is Object o && map.TryGetValue(o, out var m)) r = m; return true; }
			if (Plain(ft)) return true;
			if (depth > 10) return false;
			if (ft.IsArray && ft.GetArrayRank() == 1 && Element(ft.GetElementType()))
			{
				var et = ft.GetElementType();
				var a = v as Array;
				var n = Array.CreateInstance(et, a?.Length ?? 0);
				for (int i = 0; i < n.Length; i++) if (TryCopy(et, a.GetValue(i), map, depth + 1, out object e)) n.SetValue(e, i);
				r = n;
				return true;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Element(ft.GetGenericArguments()[0]))
			{
				var et = ft.GetGenericArguments()[0];
				var l = (IList)Activator.CreateInstance(ft);
				if (v is IList s) foreach (var x in s) l.Add(TryCopy(et, x, map, depth + 1, out object e) ? e : null);
				r = l;
				return true;
			}
			if (CustomSerializable(ft))
			{
				r = Activator.CreateInstance(ft, true);
				if (v != null) CopyFields(v, r, map, depth + 1);
				return true;
			}
			return false;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// min and max are dropped here; Unity's RangeAttribute keeps them in fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	/// <summary>
	/// Nothing is stored and AddComponent never checks this attribute, so required components
	/// aren't added the way Unity adds them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
}
