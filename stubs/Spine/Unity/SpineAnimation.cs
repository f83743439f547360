// Stand-in for Spine.Unity (Spine Unity runtime 3.6): [SpineAnimation] — marks a string field that names a Spine animation.
namespace Spine.Unity
{
    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }
}
