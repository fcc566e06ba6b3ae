/*
 * Wraps a Spine SkeletonAnimation. Playback always uses track 0 and passes names through Resolve.
 * Lookups read the skeleton data asset, while tint and flip write to the live Skeleton. The
 * EnsureSetAnimation pair leaves a clip that is already playing alone, and only
 * ForceChangeAnimation restarts it; ForceEnsureSetAnimation differs from EnsureSetAnimation only
 * by ignoring Lock. The component is found in Awake and again in Initialize.
 */
using System.Collections.Generic;
using Framework.Attributes;
using Spine.Unity;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// The actor's animations on a Spine SkeletonAnimation (on this object or a child), track 0.
    /// ChangeAnimation leaves a clip that is already playing alone; Force variants restart it and
    /// ignore Lock. Names go through the current animation set: with set "fire", "idle" plays
    /// "fire/idle" when the skeleton has it.
    /// </summary>
    public class SpineAnimationEngine : MonoBehaviour, IAnimationEngine
    {
        private SkeletonAnimation _skeletonAnimation;
        private string _animationSet;
        private string _skin;
        private float _whiteFadingAmount;
        private bool _rendererActive = true;

        public bool Lock { get; set; }

        public bool IsCurrentAnimationComplete
        {
            get
            {
                var entry = State.GetCurrent(0);
                // An empty track counts as complete.
                return entry == null || entry.IsComplete;
            }
        }

        public float SkeletonAlpha
        {
            // Reads and writes alpha without checking LockColor, unlike SetTintColorAlpha.
            get { return Skeleton.A; }
            set { Skeleton.A = value; }
        }

        public float TimeScale
        {
            get { return _skeletonAnimation.timeScale; }
            set { _skeletonAnimation.timeScale = value; }
        }

        public bool ClearStateOnDisable { get; set; }

        public bool LockColor { get; set; }

        private Spine.Skeleton Skeleton { get { return _skeletonAnimation.Skeleton; } }

        private Spine.AnimationState State { get { return _skeletonAnimation.AnimationState; } }

        /// <summary>
        /// Every animation and event lookup goes through this data rather than through the live
        /// skeleton.
        /// </summary>
        private Spine.SkeletonData Data { get { return _skeletonAnimation.skeletonDataAsset.GetSkeletonData(true); } }

        private void Awake()
        {
            _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        }

        private void OnDisable()
        {
            // Clearing the tracks and returning to the setup pose means a re-enabled object starts
            // without its old clip or pose.
            if (ClearStateOnDisable && State != null)
            {
                State.ClearTracks();
                Skeleton.SetToSetupPose();
            }
        }

        public void Initialize(AttributeGroup attributeGroup)
        {
            _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        }

        public void SubcribeEvent(Spine.AnimationState.TrackEntryEventDelegate callback)
        {
            State.Event += callback;
        }

        public void UnsubcribeEvent(Spine.AnimationState.TrackEntryEventDelegate callback)
        {
            State.Event -= callback;
        }

        public void SetTintColorAlpha(float a)
        {
            if (!LockColor)
            {
                Skeleton.a = a;
            }
        }

        public void SetTintColor(Color color)
        {
            // While LockColor is set, tint calls do nothing, so a colour set earlier stays.
            if (!LockColor)
            {
                Skeleton.r = color.r;
                Skeleton.g = color.g;
                Skeleton.b = color.b;
                Skeleton.a = color.a;
            }
        }

        /// <summary>How far the skeleton is washed towards white (0 none, 1 all white).</summary>
        public void SetWhiteFadingAmount(float value)
        {
            // 1.4 is stored as 1 and -0.2 as 0.
            _whiteFadingAmount = Mathf.Clamp01(value);
        }

        public void InterruptAnimation()
        {
            // Clears every track, not only track 0.
            State.ClearTracks();
        }

        public void ChangeAnimationSet(string key)
        {
            _animationSet = key;
        }

        public void ChangeToDefaultAnimationSet()
        {
            // A null set makes Resolve use bare names.
            _animationSet = null;
        }

        public void ChangeSkin(string skinName)
        {
            _skin = skinName;
        }

        public void SetActiveRenderer(bool active)
        {
            _rendererActive = active;
        }

        public void ResetPose()
        {
            Skeleton.SetToSetupPose();
        }

        public void SetFlipX(bool flip)
        {
            // BaseMovementEngine.SyncGraphicDirection passes true when the actor faces left.
            Skeleton.FlipX = flip;
        }

        public void SetFlipY(bool flip)
        {
            Skeleton.FlipY = flip;
        }

        public float GetAnimationDuration(string name)
        {
            var animation = FindAnimation(name);
            // A missing clip gives 0 rather than failing.
            return animation == null ? 0f : animation.Duration;
        }

        public Spine.Animation FindAnimation(string name)
        {
            // Resolved through the set, so under set "fire" HasAnimation("idle") is true when
            // either "fire/idle" or "idle" exists.
            return Data.FindAnimation(Resolve(name));
        }

        public Spine.EventData FindEvent(string name)
        {
            // Event names are not resolved through the set.
            return Data.FindEvent(name);
        }

        public Spine.Bone FindBone(string name)
        {
            return Skeleton.FindBone(name);
        }

        public void UpdateLocal(UpdateBonesDelegate update)
        {
            // Each call adds the handler again; nothing here removes it.
            _skeletonAnimation.UpdateLocal += update;
        }

        public List<string> GetAnimationNamesContainString(string sub)
        {
            var names = new List<string>();
            foreach (var animation in Data.Animations)
            {
                // Matches full names, set prefix included, with a case-sensitive ordinal
                // comparison.
                if (animation.Name.Contains(sub))
                {
                    names.Add(animation.Name);
                }
            }

            return names;
        }

        public bool HasAnimation(string animName)
        {
            return FindAnimation(animName) != null;
        }

        public bool IsPlaying(string name)
        {
            var entry = State.GetCurrent(0);
            // Compares against the resolved name, so under set "fire" a playing "fire/idle"
            // answers true for "idle".
            return entry != null && entry.Animation.Name == Resolve(name);
        }

        public void ChangeAnimation(string name, bool loop)
        {
            EnsureSetAnimation(name, loop);
        }

        public void ForceChangeAnimation(string name, bool loop)
        {
            // Restarts the clip even when it is already playing and ignores Lock; a missing clip
            // does nothing.
            if (HasAnimation(name))
            {
                State.SetAnimation(0, Resolve(name), loop);
            }
        }

        /// <summary>True when the clip is playing now: it already was, or it was started (not while locked).</summary>
        public bool EnsureSetAnimation(string name, bool loop)
        {
            if (IsPlaying(name))
            {
                // A clip that is already playing counts as success even while locked.
                return true;
            }

            return !Lock && ForceEnsureSetAnimation(name, loop);
        }

        public bool ForceEnsureSetAnimation(string name, bool loop)
        {
            if (IsPlaying(name))
            {
                return true;
            }

            // A missing clip returns false and leaves the current one playing.
            if (!HasAnimation(name))
            {
                return false;
            }

            State.SetAnimation(0, Resolve(name), loop);
            return true;
        }

        private string Resolve(string name)
        {
            // With set "fire", "idle" becomes "fire/idle" when the skeleton has it and otherwise
            // stays "idle"; a name missing in both forms comes back unchanged.
            if (_animationSet != null && Data.FindAnimation(_animationSet + "/" + name) != null)
            {
                return _animationSet + "/" + name;
            }

            return name;
        }
    }

    /// <summary>The one-argument calls: the clip plays once.</summary>
    public static class AnimationEngineExtensions
    {
        public static bool EnsureSetAnimation(this IAnimationEngine engine, string name)
        {
            return engine.EnsureSetAnimation(name, false);
        }

        public static void ChangeAnimation(this IAnimationEngine engine, string name)
        {
            engine.ChangeAnimation(name, false);
        }
    }
}
