// Stand-in for Spine (Spine runtime 3.6): Event — one firing of an animation event.
namespace Spine
{
    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public EventData Data { get; private set; }

        public float Time { get; private set; }
    }
}
