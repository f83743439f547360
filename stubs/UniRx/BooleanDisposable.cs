// Stand-in for UniRx: BooleanDisposable — remembers that it was disposed.
using System;

namespace UniRx
{
    public sealed class BooleanDisposable : IDisposable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
