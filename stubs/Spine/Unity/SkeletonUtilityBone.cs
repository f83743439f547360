// Stand-in for Spine.Unity (Spine Unity runtime 3.6): SkeletonUtilityBone — a GameObject that stands for a bone.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode
        {
            Follow,
            Override,
        }

        public string boneName;
        public Mode mode;
    }
}
