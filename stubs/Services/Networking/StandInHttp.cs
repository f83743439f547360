// Stand-in helper for UnityEngine.WWW and UnityEngine.Networking (Unity engine): the error text of an in-process answer.
using System.Net;

namespace UnityEngine
{
    internal static class StandInHttp
    {
        public static string Error(int status)
        {
            if (status == 0)
            {
                return "Cannot connect to destination host";
            }

            return status >= 400 ? string.Format("{0} {1}", status, (HttpStatusCode)status) : null;
        }
    }
}
