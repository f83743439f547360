// Stand-in for UniRx: Observable — the operators the game uses.
using System;

namespace UniRx
{
    public static class Observable
    {
        // An error thrown by the selector ends the sequence with that error.
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return new AnonymousObservable<TR>(observer => source.Subscribe(new AnonymousObserver<T>(value =>
            {
                TR result;
                try
                {
                    result = selector(value);
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    return;
                }

                observer.OnNext(result);
            }, observer.OnError, observer.OnCompleted)));
        }
    }
}
