// Stand-in for Spine (Spine runtime 3.6): TrackEntry — an animation playing on a track of an AnimationState, with its own events.
namespace Spine
{
    public class TrackEntry
    {
        // Internal in the real runtime; the game reads it.
        public Animation animation;
        internal TrackEntry next;
        internal readonly int frameSet = UnityEngine.Time.frameCount;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            this.animation = animation;
            Loop = loop;
        }

        public event AnimationState.TrackEntryDelegate Start;
        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryDelegate End;
        public event AnimationState.TrackEntryEventDelegate Event;

        public Animation Animation
        {
            get { return animation; }
        }

        public int TrackIndex { get; private set; }

        public bool Loop { get; set; }

        public float TrackTime { get; set; }

        public float TimeScale { get; set; } = 1f;

        // For a queued entry: the current entry's track time at which it starts.
        public float Delay { get; set; }

        internal void OnStart()
        {
            Start?.Invoke(this);
        }

        internal void OnComplete()
        {
            Complete?.Invoke(this);
        }

        internal void OnEnd()
        {
            End?.Invoke(this);
        }

        internal void OnEvent(Event e)
        {
            Event?.Invoke(this, e);
        }
    }
}
