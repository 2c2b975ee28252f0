// Stand-in for spine-unity (Spine.Unity, Spine.Unity.Modules): the skeleton component that advances its clips each frame, and the sprite attacher.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Not serialized, so every instance (Instantiate copies too) gets its own state and skeleton.
        [NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();
        [NonSerialized] public Skeleton skeleton = new Skeleton();
        public bool loop;

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}

namespace Spine.Unity.Modules
{
    public class SpriteAttacher : MonoBehaviour
    {
        public bool attachOnStart = true;
        public bool overrideAnimation = true;
        public Sprite sprite;
        public string slot;

        [NonSerialized] RegionAttachment attachment;
        [NonSerialized] Slot spineSlot;

        void Start()
        {
            Initialize(false);
            if (attachOnStart) Attach();
        }

        // Builds the attachment from the sprite; with overrideAnimation (as in Spine) it is applied to the slot at once.
        public void Initialize(bool overwrite = true)
        {
            if (!overwrite && attachment != null) return;
            if (spineSlot == null && !string.IsNullOrEmpty(slot))
            {
                var skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
                if (skeletonAnimation == null) skeletonAnimation = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
                if (skeletonAnimation != null) spineSlot = skeletonAnimation.skeleton.FindSlot(slot);
            }
            attachment = new RegionAttachment(sprite != null ? sprite.name : slot) { RendererObject = sprite };
            if (overrideAnimation && overwrite) Attach();
        }

        public void Attach()
        {
            if (attachment == null) Initialize(false);
            if (spineSlot != null) spineSlot.Attachment = attachment;
        }
    }
}
