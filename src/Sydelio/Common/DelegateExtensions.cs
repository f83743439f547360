/*
 * The key under which the event stores keep a listener: its method together with its target, as
 * Unity's runtime hashes a delegate. (.NET hashes two lambdas of one object alike, so the stores
 * would lose one listener to the other.)
 */
using System;

namespace Sydelio.Common
{
    public static class DelegateExtensions
    {
        public static int GetCallbackHash(this Delegate callback)
        {
            return callback.Method.GetHashCode() ^ (callback.Target == null ? 0 : callback.Target.GetHashCode());
        }
    }
}
