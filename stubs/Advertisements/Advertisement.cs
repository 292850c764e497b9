// Stand-in for the ad service (not the service): the "video" and "rewardedVideo" placements are
// ready, and an ad shown plays at once and finishes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // The placements shown, for the host to read.
        public static readonly List<string> Shown = new List<string>();

        public static bool IsReady(string placementId) { return placementId == "video" || placementId == "rewardedVideo"; }

        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (IsReady(placementId)) Shown.Add(placementId);
            showOptions?.resultCallback?.Invoke(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
