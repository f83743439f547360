// Stand-in for UnityEngine.WWW (Unity engine): a GET answered at once by GameServerStandIn in process; no network.
using System;
using System.Net;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            (int status, string body) answer = GameServerStandIn.Handle(url, "GET", null);
            text = answer.body ?? string.Empty;
            error = StandInHttp.Error(answer.status);
        }

        public string text { get; private set; }

        public string error { get; private set; }

        /// <summary>
        /// Always true here, whereas Unity's WWW reports false until the download ends.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public void Dispose()
        {
        }
    }
}
