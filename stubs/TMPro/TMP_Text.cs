// Stand-in for TMPro (TextMesh Pro): TMP_Text, TextMeshProUGUI, TextMeshPro and TMP_TextInfo — state holders; a new text fires TMPro_EventManager.TEXT_CHANGED_EVENT.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public abstract class TMP_Text : Graphic
    {
        private static readonly Regex SpriteTag = new Regex("<sprite[^>]*>");
        private static readonly Regex RichTextTag = new Regex("<[^>]*>");

        [SerializeField] private string content = string.Empty;
        [SerializeField] private float size = 36f;
        [SerializeField] private int maxVisible = 99999;
        private readonly TMP_TextInfo info = new TMP_TextInfo();

        public string text
        {
            get { return content; }
            set
            {
                if (content == value)
                {
                    return;
                }

                content = value;
                TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
            }
        }

        public float fontSize
        {
            get { return size; }
            set { size = value; }
        }

        public int maxVisibleCharacters
        {
            get { return maxVisible; }
            set { maxVisible = value; }
        }

        // The characters shown: a sprite tag is one, other rich-text tags are none.
        public TMP_TextInfo textInfo
        {
            get
            {
                // The count is worked out from the string on every read; real TextMesh Pro fills
                // textInfo only when it lays out the mesh, so a read just after setting text can
                // be stale there.
                info.characterCount = content == null ? 0 : RichTextTag.Replace(SpriteTag.Replace(content, "\u25A1"), string.Empty).Length;
                return info;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
