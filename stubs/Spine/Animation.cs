// Stand-in for Spine (Spine runtime 3.6): Animation — a name and a length; no timelines, as no skeleton data ships.
namespace Spine
{
    public class Animation
    {
        // Internal in the real runtime; the game reads them.
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name
        {
            get { return name; }
        }

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }
}
