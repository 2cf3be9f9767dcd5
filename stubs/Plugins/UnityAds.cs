// Stand-in for the Unity Ads plug-in: once started every zone has an ad ready, and a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed,
    }

    public static class Advertisement
    {
        private static bool gIsStarted = false;

        public static void Initialize()
        {
            gIsStarted = true;
        }

        public static bool IsReady(string _zoneId)
        {
            return gIsStarted && !string.IsNullOrEmpty(_zoneId);
        }

        public static void Show(string _zoneId, Action<ShowResult> _onFinish)
        {
            // The callback runs at once and never reports Skipped; Unity Ads reports only after
            // the ad is closed.
            ShowResult kResult = IsReady(_zoneId) ? ShowResult.Finished : ShowResult.Failed;
            _onFinish?.Invoke(kResult);
        }
    }
}
