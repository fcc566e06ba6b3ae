using System.Collections.Generic;
using Framework.Attributes;
using Spine.Unity;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Animations, events and bones are looked up by string, so a misspelled name fails only at
    /// runtime.
    /// </summary>
    public interface IAnimationEngine
    {
        bool Lock { get; set; }
        bool IsCurrentAnimationComplete { get; }
        float SkeletonAlpha { get; set; }
        float TimeScale { get; set; }
        bool ClearStateOnDisable { get; set; }
        bool LockColor { get; set; }

        void Initialize(AttributeGroup attributeGroup);

        /// <summary>
        /// Unsubscribe with the same delegate instance, or the handler stays attached.
        /// </summary>
        void SubcribeEvent(Spine.AnimationState.TrackEntryEventDelegate callback);

        void UnsubcribeEvent(Spine.AnimationState.TrackEntryEventDelegate callback);

        void SetTintColorAlpha(float a);

        void SetTintColor(Color color);

        void SetWhiteFadingAmount(float value);

        void InterruptAnimation();

        void ChangeAnimationSet(string key);
        void ChangeToDefaultAnimationSet();

        void ChangeSkin(string skinName);

        void SetActiveRenderer(bool active);

        void ResetPose();

        void SetFlipX(bool flip);

        void SetFlipY(bool flip);

        float GetAnimationDuration(string name);

        Spine.Animation FindAnimation(string name);

        Spine.EventData FindEvent(string name);

        Spine.Bone FindBone(string name);

        void UpdateLocal(UpdateBonesDelegate update);

        List<string> GetAnimationNamesContainString(string sub);

        bool HasAnimation(string animName);

        bool IsPlaying(string name);

        /// <summary>Without a loop flag the animation loops (a held pose or idle).</summary>
        void ChangeAnimation(string name, bool loop = true);
        void ForceChangeAnimation(string name, bool loop);

        /// <summary>
        /// These return bool, so callers can tell whether the animation was actually set. Without
        /// a loop flag the animation plays once (a casting animation that completes).
        /// </summary>
        bool EnsureSetAnimation(string name, bool loop = false);
        bool ForceEnsureSetAnimation(string name, bool loop);
    }
}
