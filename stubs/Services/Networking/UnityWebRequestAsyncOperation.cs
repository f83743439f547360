// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation (Unity engine): the send, already done when returned.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
            isDone = true;
            progress = 1f;
        }
    }
}
