// Stand-in for UnityEngine.Networking.DownloadHandler (Unity engine): the answer's text.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = string.Empty;
    }
}
