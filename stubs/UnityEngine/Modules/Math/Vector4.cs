// Stand-in for UnityEngine (Unity engine): Vector4 — four floats (a serialized value here).
namespace UnityEngine
{
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }
}
