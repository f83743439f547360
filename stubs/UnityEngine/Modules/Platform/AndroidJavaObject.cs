// Stand-in for UnityEngine (Unity engine): AndroidJavaObject — there is no Java here; calls do nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }
    }
}
