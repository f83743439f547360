// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine): answered in process by GameServerStandIn when sent; no network.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private readonly string method;
        private readonly IDictionary<string, string> form;

        private UnityWebRequest(string url, string method, IDictionary<string, string> form)
        {
            this.url = url;
            this.method = method;
            this.form = form;
            downloadHandler = new DownloadHandler();
        }

        public DownloadHandler downloadHandler { get; private set; }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public bool isNetworkError
        {
            get { return responseCode == 0 && error != null; }
        }

        public bool isHttpError
        {
            get { return responseCode >= 400; }
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData.fields);
        }

        /// <summary>
        /// Answers within this call, unlike Unity, where the request runs in the background and
        /// responseCode, error and text fill in only once the returned operation is done.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            (int status, string body) answer = GameServerStandIn.Handle(url, method, form);
            responseCode = answer.status;
            error = StandInHttp.Error(answer.status);
            downloadHandler.text = answer.body ?? string.Empty;
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }
}
