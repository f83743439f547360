// Stand-in for UnityEngine (Unity engine): GUI, GUIUtility and TextEditor (IMGUI) — no screen to draw on; the clipboard is a string kept in process.
namespace UnityEngine
{
    public static class GUI
    {
        // Drawn nowhere, so never clicked.
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    public class TextEditor
    {
        private int selectIndex;
        private int cursorIndex;

        public string text { get; set; } = string.Empty;

        public void SelectAll()
        {
            selectIndex = 0;
            cursorIndex = text.Length;
        }

        // Takes the clipboard's text in place of the selection.
        public void Paste()
        {
            int start = Mathf.Min(Mathf.Min(selectIndex, cursorIndex), text.Length);
            int end = Mathf.Min(Mathf.Max(selectIndex, cursorIndex), text.Length);
            text = text.Substring(0, start) + GUIUtility.systemCopyBuffer + text.Substring(end);
            selectIndex = cursorIndex = start + GUIUtility.systemCopyBuffer.Length;
        }

        // Puts the selected text on the clipboard; nothing when nothing is selected.
        public void Copy()
        {
            int start = Mathf.Min(Mathf.Min(selectIndex, cursorIndex), text.Length);
            int end = Mathf.Min(Mathf.Max(selectIndex, cursorIndex), text.Length);
            if (end > start)
            {
                GUIUtility.systemCopyBuffer = text.Substring(start, end - start);
            }
        }
    }
}
