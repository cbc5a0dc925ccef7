// Stand-in for Unity Ads (UnityEngine.Advertisements), the ad service: every placement is ready, and Show answers
// at once with the result held in Advertisement.Result, Finished unless a test sets it.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult Result = ShowResult.Finished;
        public static bool IsReady(string placementId) => true;
        public static void Show(string placementId, ShowOptions options) => options.resultCallback(Result);
    }
}
