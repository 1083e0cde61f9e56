using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// On the object named "AdManager". Counts the rounds GameDecider asks about and shows an
/// interstitial on every adInterval-th one; the next game starts when the ad closes.
/// </summary>
public class AdManager : MonoBehaviour {
    public int adInterval = 3;
    private int roundCount;

    public bool OnCheckAds()
    {
        roundCount++;
        if (roundCount % adInterval != 0)
        {
            return false;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = OnAdClosed;
        Advertisement.Show("video", options);
        return true;
    }

    private void OnAdClosed(ShowResult result)
    {
        GameObject.Find("GameDecider").GetComponent<GameDecider>().OnStartGame();
    }
}
