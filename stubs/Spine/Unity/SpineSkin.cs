// Stand-in for Spine.Unity (Spine Unity runtime 3.6): [SpineSkin] — marks a string field that names a Spine skin.
namespace Spine.Unity
{
    public class SpineSkin : SpineAttributeBase
    {
        public SpineSkin(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }
}
