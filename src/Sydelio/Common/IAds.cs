/*
 * One ad format of one network, as AdsCore drives it: request, show with callbacks, close, and
 * whether an ad is loaded or being requested.
 */
using System;

public interface IAds
{
    void Request();

    void Close();

    void Show(string position, Action onAdCompleted, Action onSkipOrFailed, double delayOpen, double delayAction);

    bool IsLoaded(bool logIfNotLoaded = false);

    bool IsRequesting();
}
