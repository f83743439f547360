// Stand-in for Spine.Unity (Spine Unity runtime 3.6): SkeletonUtility — spawns GameObjects for the skeleton's bones; the placeholder skeleton has only its root bone.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtility : MonoBehaviour
    {
        public GameObject SpawnHierarchy(SkeletonUtilityBone.Mode mode)
        {
            var root = new GameObject("SkeletonUtility-Root");
            root.transform.SetParent(transform, false);
            var bone = new GameObject("root");
            bone.transform.SetParent(root.transform, false);
            SkeletonUtilityBone utilityBone = bone.AddComponent<SkeletonUtilityBone>();
            utilityBone.boneName = "root";
            utilityBone.mode = mode;
            return root;
        }
    }
}
