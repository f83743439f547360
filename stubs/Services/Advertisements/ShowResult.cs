// Stand-in for UnityEngine.Advertisements.ShowResult (legacy Unity Ads).
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
