// Stand-in for UnityEngine (Unity engine): YieldInstruction — base of what a coroutine may yield.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
