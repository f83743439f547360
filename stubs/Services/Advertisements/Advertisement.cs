// Stand-in for UnityEngine.Advertisements.Advertisement (legacy Unity Ads): ready once initialised; a shown ad reports Finished on the next frame.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            StandInFrames.Next(() =>
            {
                if (showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(ShowResult.Finished);
                }
            });
        }
    }
}
