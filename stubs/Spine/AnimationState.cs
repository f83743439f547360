// Stand-in for Spine (Spine runtime 3.6): AnimationState — tracks of animations whose Start, Complete (each loop) and End fire as time passes.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;
        public event TrackEntryEventDelegate Event;

        public float TimeScale { get; set; } = 1f;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, data.FindAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation", "animation cannot be null.");
            }

            var entry = new TrackEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null)
            {
                return;
            }

            tracks[trackIndex] = null;
            FireEnd(current);
        }

        // There is no pose to apply without skeleton data: answers whether any track plays.
        public bool Apply(Skeleton skeleton)
        {
            return tracks.Exists(entry => entry != null);
        }

        // Advances every track; an entry set in this frame starts counting in the next one.
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null || current.frameSet == UnityEngine.Time.frameCount)
                {
                    continue;
                }

                float before = current.TrackTime;
                current.TrackTime += delta * TimeScale * current.TimeScale;
                float length = current.animation.duration;
                int completions = length <= 0f ? 0 : current.Loop
                    ? Loops(current.TrackTime, length) - Loops(before, length)
                    : (Loops(before, length) == 0 && Loops(current.TrackTime, length) > 0 ? 1 : 0);
                for (int c = 0; c < completions && tracks[i] == current; c++)
                {
                    current.OnComplete();
                    Complete?.Invoke(current);
                }

                TrackEntry next = current.next;
                if (next != null && tracks[i] == current && current.TrackTime >= next.Delay)
                {
                    next.TrackTime = current.TrackTime - next.Delay;
                    SetCurrent(i, next);
                }
            }
        }

        // For the host's part (a test): fires an animation event, as the skeleton data would, with the lowest track's current entry.
        public void RaiseEvent(string eventName)
        {
            TrackEntry entry = tracks.Find(t => t != null);
            if (entry == null)
            {
                throw new InvalidOperationException("No animation is playing to raise '" + eventName + "'.");
            }

            var e = new Event(entry.TrackTime, new EventData(eventName));
            entry.OnEvent(e);
            Event?.Invoke(entry, e);
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }

            // The previous entry ends at once here, whereas Spine 3.6 fires Interrupt and mixes it
            // out, ending it only after the mix.
            TrackEntry previous = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (previous != null)
            {
                FireEnd(previous);
            }

            entry.OnStart();
            Start?.Invoke(entry);
        }

        // Whole loops played, forgiving the rounding of summed frame times.
        private static int Loops(float trackTime, float length)
        {
            return (int)((trackTime + 1e-4f) / length);
        }

        private void FireEnd(TrackEntry entry)
        {
            entry.next = null;
            entry.OnEnd();
            End?.Invoke(entry);
        }
    }
}
