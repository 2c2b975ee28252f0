// The project's own scenes' list and the parts they are made of, built in code in place of the Unity scene files, with blank placeholder art.
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneList
{
	public static void Register()
	{
		UnityStandIn.Player.AddScene("LoadingScene", LoadingScene.Build);
		UnityStandIn.Player.AddScene("GameScene", GameScene.Build);
	}
}

// Small builders for objects, UI elements and placeholder assets; UI positions are in canvas pixels.
static class SceneParts
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0, bool active = true)
	{
		var go = new GameObject(name) { layer = layer };
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	public static Text MakeText(Transform parent, string name, string text, float x = 0, float y = 0, float alpha = 1)
	{
		var t = Ui(name, parent, x, y).AddComponent<Text>();
		t.text = text;
		t.color = new Color(1, 1, 1, alpha);
		return t;
	}

	public static Image MakeImage(Transform parent, string name, float x = 0, float y = 0, float alpha = 1, bool active = true)
	{
		var i = Ui(name, parent, x, y, active).AddComponent<Image>();
		i.color = new Color(1, 1, 1, alpha);
		return i;
	}

	// A listener on a component's method is stored as the editor stores it (copies call their own component); lambdas are added at run time.
	public static Button MakeButton(Transform parent, string name, UnityAction call, float x = 0, float y = 0)
	{
		var b = MakeImage(parent, name, x, y).gameObject.AddComponent<Button>();
		if (call != null) Listen(b, call);
		return b;
	}

	public static void Listen(Button b, UnityAction call)
	{
		if (call.Target is Object) UnityEventTools.AddPersistentListener(b.onClick, call);
		else b.onClick.AddListener(call);
	}

	public static Slider MakeSlider(Transform parent, string name, float value, float max = 1, float x = 0, float y = 0)
	{
		var s = Ui(name, parent, x, y).AddComponent<Slider>();
		s.maxValue = max;
		s.value = value;
		return s;
	}

	public static Sprite Blank(int w, int h) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100f);

	public static Sprite[] Blanks(int count, int w, int h)
	{
		var a = new Sprite[count];
		for (int i = 0; i < count; i++) a[i] = Blank(w, h);
		return a;
	}

	public static SpriteRenderer Art(GameObject go, int w, int h)
	{
		var r = go.AddComponent<SpriteRenderer>();
		r.sprite = Blank(w, h);
		return r;
	}

	public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

	public static AudioClip[] Clips(string name, int count, float seconds)
	{
		var a = new AudioClip[count];
		for (int i = 0; i < count; i++) a[i] = Clip(name + i, seconds);
		return a;
	}

	public static BoxCollider2D Box(GameObject go, float w, float h, float offsetY = 0, bool trigger = false)
	{
		var b = go.AddComponent<BoxCollider2D>();
		b.size = new Vector2(w, h);
		b.offset = new Vector2(0, offsetY);
		b.isTrigger = trigger;
		return b;
	}

	public static Rigidbody2D Body(GameObject go, bool kinematic = true)
	{
		var r = go.AddComponent<Rigidbody2D>();
		r.isKinematic = kinematic;
		return r;
	}

	// A private serialized field, as the inspector sets it.
	public static void SetField(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
