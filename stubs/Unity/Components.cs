// Stand-in for the Unity engine: Transform, renderers, particles, audio, sprites, textures, text assets and the camera.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Transform : Component
	{
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;
		internal Vector3? eulerHint;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; eulerHint = null; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles
		{
			get { return eulerHint ?? m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); eulerHint = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? q : m_Parent.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - m_LocalPosition);
			return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
		}

		public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			for (var t = p; t != null; t = t.m_Parent) if (t == this) return;
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			Engine.HierarchyChanged(go, was);
		}

		internal void SetParentRaw(Transform p)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			p?.m_Children.Add(this);
		}
	}

	/// <summary>
	/// Empty here, so a RectTransform has only the plain Transform members; Unity's adds anchors,
	/// pivot and size, none of which exist in this stub.
	/// </summary>
	public class RectTransform : Transform
	{
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class TrailRenderer : Renderer
	{
	}

	public enum ParticleSystemStopBehavior { StopEmittingAndClear }

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying => playing && go.activeInHierarchy;
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// withChildren is ignored: only this system's flag clears, whereas Unity's Stop with true
		/// also stops the child particle systems.
		/// </summary>
		public void Stop(bool withChildren) { playing = false; }
		/// <summary>
		/// The stop behaviour is ignored as well; nothing is emitted or cleared, and only the
		/// playing flag changes.
		/// </summary>
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { playing = false; }
	}

	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		/// <summary>
		/// stream is ignored here, and the clip holds no sample data, only the counts it is given.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { m_Name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	// Sounds nothing; keeps, in game time, whether its clip or a one-shot is still playing.
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] bool m_Loop;
		bool playing;
		double clipEnd, shotsEnd;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying => isActiveAndEnabled && (playing && m_Clip != null && (m_Loop || Engine.now < clipEnd - 1e-5) || Engine.now < shotsEnd - 1e-5);

		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			playing = true;
			clipEnd = Engine.now + (m_Clip == null ? 0 : m_Clip.length);
		}

		public void Stop() { playing = false; shotsEnd = 0; }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled) return;
			shotsEnd = Math.Max(shotsEnd, Engine.now + clip.length);
		}

		internal override void Deactivated() => Stop();
	}

	/// <summary>
	/// Keeps only the size it is given; unlike Unity's Texture2D it holds no pixels.
	/// </summary>
	public class Texture2D : Object
	{
		public int width { get; }
		public int height { get; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Bounds bounds => new Bounds(
			new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
			new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text ?? ""; }
		public string text => m_Text;
		public override string ToString() => m_Text;
	}

	public class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5f;
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

		public static Camera main
		{
			get
			{
				foreach (var go in Engine.objects.ToArray())
					if (go.Live && go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (var c in go.comps) if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
				return null;
			}
		}
	}
}
