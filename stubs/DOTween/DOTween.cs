// Stand-in for DOTween (DG.Tweening): tweens move values linearly in game time, ticked by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { OutCubic, OutBounce }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, Sidescroller2D }

    public abstract class Tween
    {
        // Frame times summed in floats fall just short of round durations; this keeps an end on its frame.
        internal const float Epsilon = 1e-4f;
        internal float delay, waited;
        internal int loops = 1, loopsDone;
        internal bool isComplete, inSequence;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;


        // Runs up to dt seconds of this loop; returns the time left over when the loop ends, or -1 while it runs.
        internal abstract float Run(float dt);
        internal abstract void Restart();
        internal abstract float Duration { get; }

        internal virtual bool TargetGone() { return (object)target != null && target == null; }

        // Returns the time left over once the tween completes, or -1 while it runs.
        internal float Advance(float dt)
        {
            if (isComplete) return dt;
            if (waited < delay) { waited += dt; if (waited < delay - Epsilon) return -1; dt = Math.Max(0f, waited - delay); waited = delay; }
            for (;;)
            {
                float left = Run(dt);
                if (left < 0) return -1;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) { isComplete = true; if (onComplete != null) onComplete(); return left; }
                Restart();
                if (Duration <= 0) return -1;
                dt = left;
            }
        }

        internal void Rewind() { isComplete = false; loopsDone = 0; waited = 0; Restart(); }
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> startup;
        Action<float> apply;
        float elapsed;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target; this.duration = duration; this.startup = startup;
            // A zero-length tween sets its value at once; it completes (OnComplete) on the next tick.
            if (duration <= 0) { apply = startup(); apply(1f); }
            DOTween.Add(this);
        }

        internal override float Duration { get { return duration; } }

        internal override float Run(float dt)
        {
            if (apply == null) apply = startup();
            elapsed += dt;
            if (elapsed >= duration - Epsilon) { apply(1f); return Math.Max(0f, elapsed - duration); }
            apply(elapsed / duration);
            return -1;
        }

        internal override void Restart() { elapsed = 0; }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        int index;

        internal Sequence() { DOTween.Add(this); }

        internal override float Duration
        {
            get { float d = 0; foreach (var p in parts) d += p.delay + p.Duration * Math.Max(1, p.loops); return d; }
        }

        internal override bool TargetGone()
        {
            foreach (var p in parts) if (p.TargetGone()) return true;
            return false;
        }

        internal override float Run(float dt)
        {
            while (index < parts.Count)
            {
                float left = parts[index].Advance(dt);
                if (left < 0) return -1;
                dt = left;
                index++;
            }
            return dt;
        }

        internal override void Restart() { index = 0; foreach (var p in parts) p.Rewind(); }

        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            t.inSequence = true;
            DOTween.Remove(t);
            parts.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            parts.Add(new Tweener(null, Math.Max(interval, 0f), () => v => { }) { inSequence = true });
            DOTween.Remove(parts[parts.Count - 1]);
            return this;
        }
    }

    public static class DOTween
    {
        static DOTweenComponent runner;

        static DOTweenComponent Runner
        {
            get
            {
                if (runner == null)
                {
                    var go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<DOTweenComponent>();
                }
                return runner;
            }
        }

        internal static void Add(Tween t) { Runner.tweens.Add(t); }
        internal static void Remove(Tween t) { if (runner != null) runner.tweens.Remove(t); }

        public static Sequence Sequence() { return new Sequence(); }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (t.inSequence || t.isComplete) { tweens.Remove(t); continue; }
                if (t.TargetGone()) { tweens.Remove(t); continue; }
                if (t.Advance(dt) >= 0) tweens.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored here and every tween moves linearly, whereas DOTween maps progress
        /// through the chosen ease curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Does nothing here because tweens run from creation and cannot be paused; DOTween's Play
        /// also starts or resumes a paused tween.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float a0 = target.color.a;
                return p => { Color c = target.color; c.a = a0 + (endValue - a0) * p; target.color = c; };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 s0 = target.localScale;
                return p => target.localScale = Vector3.Lerp(s0, endValue, p);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here; in DOTween, true rounds the moved value to
            // whole numbers.
            return new Tweener(target, duration, () =>
            {
                float y0 = target.localPosition.y;
                return p => { Vector3 v = target.localPosition; v.y = y0 + (endValue - y0) * p; target.localPosition = v; };
            });
        }

        // Moves along the straight segments from the start position through the waypoints, evenly by length.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored here, so a CatmullRom path
            // still runs in straight segments, where DOTween curves smoothly through the
            // waypoints.
            return new Tweener(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                if (path != null) points.AddRange(path);
                var lengths = new float[points.Count];
                for (int i = 1; i < points.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                float total = lengths[points.Count - 1];
                return p =>
                {
                    if (points.Count == 1 || total <= 0) { target.position = points[points.Count - 1]; return; }
                    float d = p * total;
                    int i = 1;
                    while (i < points.Count - 1 && lengths[i] < d) i++;
                    float seg = lengths[i] - lengths[i - 1];
                    target.position = Vector3.Lerp(points[i - 1], points[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1f);
                };
            });
        }
    }
}
