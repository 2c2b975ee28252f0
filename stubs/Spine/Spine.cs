// Stand-in for the Spine runtime (Spine): named clips of set lengths on tracks, firing Complete when they end; slots holding region attachments.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; private set; }
        public float Duration { get; private set; }
    }

    public class TrackEntry
    {
        public Animation animation;
        public float TimeScale { get; set; } = 1f;
        internal bool Loop, ended;
        internal float TrackTime, nextEnd;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        // Clip lengths in seconds; a clip not listed lasts DefaultClipLength.
        const float DefaultClipLength = 1f;
        static readonly Dictionary<string, float> ClipLengths = new Dictionary<string, float>
        {
            { "Idle", 1f }, { "Dead", 1f }, { "Shoot", 0.5f }, { "Straight Shoot", 0.5f }, { "Hit", 0.4f },
            { "Walk Start", 0.3f }, { "Walk", 0.6f }, { "Walk end", 0.3f }, { "JumpDwon", 0.5f },
            { "Elbow pad", 0.6f }, { "Helmet", 0.6f }, { "Kevlar", 0.6f }, { "Knee1", 0.6f }, { "Knee2", 0.6f },
        };

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            float length;
            if (!ClipLengths.TryGetValue(animationName ?? "", out length)) length = DefaultClipLength;
            var entry = new TrackEntry { animation = new Animation(animationName, length), Loop = loop, nextEnd = length };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        // A non-looping clip fires Complete once at its end and then holds; a looping one fires at the end of every loop.
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null || e.ended) continue;
                e.TrackTime += delta * e.TimeScale;
                float length = e.animation.Duration;
                while (e.TrackTime >= e.nextEnd - 1e-4f && !e.ended && i < tracks.Count && tracks[i] == e)
                {
                    if (!e.Loop || length <= 0) e.ended = true; else e.nextEnd += length;
                    if (Complete != null) Complete(e);
                }
            }
        }
    }

    public abstract class Attachment
    {
        protected Attachment(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }
        public float Rotation;
        public object RendererObject;
        // Spine recomputes the quad's corners here; nothing is drawn in the stand-in.
        public void UpdateOffset() { }
    }

    public class Slot
    {
        public Slot(string name) { Name = name; Attachment = new RegionAttachment(name); }
        public string Name { get; private set; }
        public Attachment Attachment { get; set; }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        // The stand-in skeleton has every slot asked for, each starting with a region attachment.
        public Slot FindSlot(string slotName)
        {
            if (slotName == null) return null;
            Slot slot;
            if (!slots.TryGetValue(slotName, out slot)) slots[slotName] = slot = new Slot(slotName);
            return slot;
        }
    }
}
