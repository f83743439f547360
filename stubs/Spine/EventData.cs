// Stand-in for Spine (Spine runtime 3.6): EventData — the name of an animation event.
namespace Spine
{
    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
