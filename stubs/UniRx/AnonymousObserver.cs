// Stand-in for UniRx (Observer.Create): an observer of three callbacks that stops after an error or the end.
using System;

namespace UniRx
{
    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        private readonly Action<Exception> onError;
        private readonly Action onCompleted;
        private bool stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!stopped)
            {
                onNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (!stopped)
            {
                stopped = true;
                onError(error);
            }
        }

        public void OnCompleted()
        {
            if (!stopped)
            {
                stopped = true;
                onCompleted();
            }
        }
    }
}
