// Stand-in for Spine.Unity (Spine Unity runtime 3.6): SkeletonAnimation — a skeleton and its AnimationState, advanced each frame by Time.deltaTime * timeScale; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : MonoBehaviour, IHasSkeletonDataAsset
    {
        public SkeletonDataAsset skeletonDataAsset;
        public bool loop;
        public float timeScale = 1f;
        public Skeleton skeleton;
        public Spine.AnimationState state;

        [SerializeField] [SpineAnimation] private string _animationName;

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get { return state; }
        }

        // The current animation of track 0; setting another name plays it on track 0 with `loop`.
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state?.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                if (_animationName == value)
                {
                    return;
                }

                _animationName = value;
                if (state == null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    state.ClearTrack(0);
                }
                else
                {
                    state.SetAnimation(0, value, loop);
                }
            }
        }

        public virtual void Awake()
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
            if (!string.IsNullOrEmpty(_animationName))
            {
                state.SetAnimation(0, _animationName, loop);
            }

            // Each frame only state.Update runs, scaled by timeScale; the Spine runtime's Update
            // also applies the state to the skeleton and updates its world transforms.
            SkeletonTicker.Add(this, deltaTime => state.Update(deltaTime * timeScale));
        }
    }
}
