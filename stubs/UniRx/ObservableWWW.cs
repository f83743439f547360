// Stand-in for UniRx: ObservableWWW — requests answered in process by GameServerStandIn, on the next frame (no network).
using System;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<string> Get(string url)
        {
            return new AnonymousObservable<string>(observer => Scheduler.MainThreadIgnoreTimeScale.Schedule(TimeSpan.Zero, () =>
            {
                (int status, string body) = GameServerStandIn.Handle(url, "GET", null);
                if (status >= 200 && status < 300)
                {
                    observer.OnNext(body);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new WWWErrorException(url, status, body));
                }
            }));
        }
    }
}
