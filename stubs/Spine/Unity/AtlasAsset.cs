// Stand-in for Spine.Unity (Spine Unity runtime 3.6): AtlasAsset — no atlas ships: one blank material and a placeholder Atlas.
using UnityEngine;

namespace Spine.Unity
{
    public class AtlasAsset : ScriptableObject
    {
        public Material[] materials = { new Material(Shader.Find("Spine/Skeleton")) };
        private Atlas atlas;

        public Atlas GetAtlas()
        {
            return atlas ?? (atlas = new Atlas());
        }
    }
}
