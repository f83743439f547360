// Stand-in for Spine.Unity (Spine Unity runtime 3.6): [SpineEvent] — marks a string field that names a Spine event.
namespace Spine.Unity
{
    public class SpineEvent : SpineAttributeBase
    {
        public SpineEvent(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }
}
