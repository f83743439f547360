// Stand-in for UnityEngine (Unity engine): AsyncOperation — a background job (scene load, web request) that a coroutine can wait on.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex = -1;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
