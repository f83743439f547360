// Stand-in for DG.Tweening (DOTween): Tween — delay, duration, loops and callbacks, advanced by the engine stand-in's frame loop.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private const double Epsilon = 1e-5;

        internal object target;
        internal GameObject link;
        internal Sequence sequenceParent;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershoot = 1.70158f;
        internal bool isIndependentUpdate;
        internal bool isRelative;
        internal bool isPlaying = true;
        internal bool active = true;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal readonly int createdFrame = Time.frameCount;
        private bool started;
        private double delayElapsed;
        private double elapsed;

        protected Tween()
        {
            TweenManager.Add(this);
        }

        // Loops of -1 are infinite.
        internal double FullDuration
        {
            get { return loops < 0 ? double.PositiveInfinity : (double)duration * loops; }
        }

        // Alive: neither killed nor completed.
        public bool IsActive()
        {
            return active;
        }

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }

            if (complete && loops >= 0)
            {
                Complete();
            }

            active = false;
        }

        // A tween whose target object, or linked GameObject, was destroyed stops, as DOTween's safe mode does.
        internal bool TargetDestroyed
        {
            get { return (target is UnityEngine.Object unityObject && unityObject == null) || ((object)link != null && link == null); }
        }

        // One frame: first the delay, then the tween itself.
        internal void Update(float deltaTime)
        {
            if (!started)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay - Epsilon)
                {
                    return;
                }

                deltaTime = (float)Math.Max(0, delayElapsed - delay);
            }

            Goto(elapsed + deltaTime);
        }

        // Moves to a time after the delay: applies the value, then OnUpdate, then OnComplete once at the end.
        internal void Goto(double time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }

            elapsed = time;
            bool done = elapsed >= FullDuration - Epsilon;
            double local = duration;
            bool backwards = loopType == LoopType.Yoyo && loops % 2 == 0;
            if (!done)
            {
                int loop = duration > 0 ? (int)(elapsed / duration) : 0;
                local = elapsed - (double)loop * duration;
                backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            }

            // As DOTween: a tween killed in the OnUpdate of its last step still completes in that step.
            bool live = active;
            Apply((float)(backwards ? duration - local : local));
            Call(onUpdate);
            if (done && live)
            {
                active = false;
                Call(onComplete);
            }
        }

        protected virtual void Startup()
        {
        }

        // Sets the tweened value (or a Sequence's parts) for a time within one loop.
        protected abstract void Apply(float time);

        protected virtual void Complete()
        {
            Goto(FullDuration);
        }

        // As DOTween's safe mode: an error in a callback is logged and the tween goes on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }

            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of (" + e + ")");
            }
        }
    }
}
