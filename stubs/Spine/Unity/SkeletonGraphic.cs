// Stand-in for Spine.Unity (Spine Unity runtime 3.6): SkeletonGraphic — a UI skeleton and its AnimationState, advanced each frame by Time.deltaTime * timeScale; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : Graphic, IHasSkeletonDataAsset
    {
        public SkeletonDataAsset skeletonDataAsset;
        [SpineAnimation] public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        private Skeleton skeleton;
        private Spine.AnimationState state;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        // Without skeleton data (none ships) the placeholder data of a blank SkeletonDataAsset is used.
        public void Initialize(bool overwrite)
        {
            if (skeleton != null && !overwrite)
            {
                return;
            }

            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            }

            SkeletonData data = skeletonDataAsset.GetSkeletonData(false);
            skeleton = new Skeleton(data);
            state = new Spine.AnimationState(data);
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                state.SetAnimation(0, startingAnimation, startingLoop);
            }

            SkeletonTicker.Add(this, deltaTime => state.Update(deltaTime * timeScale));
        }
    }
}
