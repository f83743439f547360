// Stand-in for UnityEngine (Unity engine): WaitUntil — holds a coroutine until the predicate is true, checked each frame after Update.
using System;

namespace UnityEngine
{
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }
}
