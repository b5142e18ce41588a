// Stand-in for Unity Ads (UnityEngine.Advertisements, the legacy static API): a plain replacement
// written for this project. No video plays: an ad is always ready, and showing one reports
// Finished to the callback at the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Player.Print("Advertisement: " + placementId);
            Player.Defer(() => showOptions.resultCallback?.Invoke(ShowResult.Finished));
        }
    }
}
