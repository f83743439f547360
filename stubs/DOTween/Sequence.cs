// Stand-in for DG.Tweening (DOTween): Sequence — runs its tweens and callbacks in time order.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Part> parts = new List<Part>();
        private float lastTweenPosition;
        private float playedUntil = -1f;
        private bool completing;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            // No check is made here; DOTween refuses a tween that is inactive or already nested in
            // a Sequence.
            tween.sequenceParent = this;
            lastTweenPosition = atPosition;
            Add(new Part { position = atPosition, tween = tween }, atPosition + tween.delay + (float)tween.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback(duration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Part { position = atPosition, callback = callback }, atPosition);
            return this;
        }

        // Parts stay sorted by position; parts at one position keep the order they were added in.
        private void Add(Part part, float end)
        {
            int index = parts.FindIndex(p => p.position > part.position);
            parts.Insert(index < 0 ? parts.Count : index, part);
            if (end > duration)
            {
                duration = end;
            }
        }

        /// <summary>
        /// The Sequence's own ease is never applied to the time here, so SetEase on a Sequence has
        /// no effect; in DOTween a Sequence's ease, Linear by default, shapes its whole timeline.
        /// </summary>
        protected override void Apply(float time)
        {
            time += 1e-5f;
            foreach (Part part in parts.ToArray())
            {
                if (part.callback != null)
                {
                    if (!completing && playedUntil < part.position && part.position <= time)
                    {
                        Call(part.callback);
                    }
                }
                else if (time >= part.position && part.tween.active && !part.tween.TargetDestroyed)
                {
                    part.tween.Update(time - part.position - System.Math.Max(0f, playedUntil - part.position));
                }
            }

            playedUntil = time;
        }

        // Kill(true) completes the parts but, as in DOTween, skips the sequence's own callbacks.
        protected override void Complete()
        {
            completing = true;
            base.Complete();
        }

        private sealed class Part
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
        }
    }
}
