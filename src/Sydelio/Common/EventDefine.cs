/*
 * Number keys that the event screens listen on. Each is the EventKey that DataManager sends for the
 * same change: a brief mission's progress (payload: the mission id) and a claimed event reward.
 */
namespace Sydelio.Common
{
    public static class EventDefine
    {
        public const int Brief47Update = (int)EventKey.Brief47ProgressChanged;
        public const int UpdateNotiEvent47 = (int)EventKey.OnClaimEvent47;
    }
}
