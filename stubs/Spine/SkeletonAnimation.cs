// Stand-in for spine-unity's components: SkeletonAnimation (a skeleton in the scene),
// SkeletonGraphic (a skeleton in the UI) and Modules.SkeletonGhost (the after-image effect). On Awake
// they read the data asset and start the prefab's starting clip; each Update advances their
// AnimationState by Time.deltaTime * timeScale. Nothing is drawn.
using System;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(SkeletonAnimation animated);

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [SerializeField] protected string _animationName;
        public bool loop;
        public float timeScale = 1f;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public AnimationState state;

        /// <summary>Raised each Update after the clips advance, for scripts that move bones.</summary>
        public event UpdateBonesDelegate UpdateLocal;

        public Skeleton Skeleton => skeleton;

        public AnimationState AnimationState => state;

        public string AnimationName => state == null ? _animationName : state.GetCurrent(0)?.animation.name;

        void Awake()
        {
            SkeletonData data = skeletonDataAsset?.GetSkeletonData(false);
            if (data == null) return;
            skeleton = new Skeleton(data);
            state = new AnimationState(data);
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        void Update()
        {
            if (state == null) return;
            state.Update(Time.deltaTime * timeScale);
            UpdateLocal?.Invoke(this);
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool raycastTarget = true;
        AnimationState state;

        public AnimationState AnimationState => state;

        void Awake()
        {
            SkeletonData data = skeletonDataAsset?.GetSkeletonData(false);
            if (data == null) return;
            state = new AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Update()
        {
            state?.Update(Time.deltaTime * timeScale);
        }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>While ghostingEnabled, the real effect leaves fading copies of the skeleton behind.</summary>
    public class SkeletonGhost : MonoBehaviour
    {
        public bool ghostingEnabled = true;
    }
}
