// Stand-in for the Unity Ads service (UnityEngine.Advertisements). It serves no ad: Show puts a
// blank object named "Interstitial ad" on the screen and, three seconds of game time later, takes
// it away and reports the ad finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public sealed class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isShowing { get { return GameObject.Find("Interstitial ad"); } }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            new GameObject("Interstitial ad").AddComponent<Interstitial>().options = showOptions;
        }
    }

    sealed class Interstitial : MonoBehaviour
    {
        internal ShowOptions options;
        float shownFor;

        void Update()
        {
            shownFor += Time.deltaTime;
            if (shownFor < 3) return;
            Destroy(gameObject);
            options.resultCallback(ShowResult.Finished);
        }
    }
}
