// Stand-in for Spine.Unity (Spine Unity runtime 3.6): SkeletonDataAsset — no skeleton data ships: it gives placeholder SkeletonData and one blank atlas.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public AtlasAsset[] atlasAssets = { CreateInstance<AtlasAsset>() };
        private SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return skeletonData ?? (skeletonData = new SkeletonData());
        }
    }
}
