// Stand-in for TMPro (TextMesh Pro): TMP_InputField — holds the typed text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [SerializeField] private string content = string.Empty;

        public string text
        {
            get { return content; }
            set { content = value ?? string.Empty; }
        }
    }
}
