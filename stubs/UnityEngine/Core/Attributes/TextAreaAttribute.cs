// Stand-in for UnityEngine (Unity engine): TextAreaAttribute — a multi-line inspector box, editor display only.
namespace UnityEngine
{
    public class TextAreaAttribute : PropertyAttribute
    {
    }
}
