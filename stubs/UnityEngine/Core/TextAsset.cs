// Stand-in for UnityEngine (Unity engine): TextAsset — a file's text and bytes from Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] content;

        internal TextAsset(string text, byte[] bytes)
        {
            this.text = text;
            content = bytes;
        }

        public string text { get; }
    }
}
