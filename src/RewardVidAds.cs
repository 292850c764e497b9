/*
 * Offers rewarded Unity Ads videos while the shared ad counter in PlayerPreferences is above zero.
 * On start, a zero count starts the wait timer, shows the timer text and hides this button's
 * grandparent panel. ShowRewardedAd plays the rewardedVideo placement only when it is ready. A
 * finished view pays 5000 money and lowers the counter in PlayerPrefs and PlayerPreferences, and
 * at zero it switches to the timer view.
 */
using UnityEngine;

using UnityEngine.Advertisements;
using UnityEngine.UI;
public class RewardVidAds : MonoBehaviour
{
    public PlayerStatsManager GM;
    /// <summary>
    /// Static, so it is shared by every instance; it is read again from PlayerPreferences before
    /// each use.
    /// </summary>
    static int avalabile_ads;
    public GameObject TimerText;

    // Use this for initialization
    void Start()
    {
        avalabile_ads = PlayerPreferences._avalabileAds;
        if (avalabile_ads == 0)
        {
            PlayerPreferences.AddTimerOnStart();
            TimerText.SetActive(true);
            transform.parent.parent.gameObject.SetActive(false);
        }
    }
    
    public void ShowRewardedAd()
    {
        avalabile_ads = PlayerPreferences._avalabileAds;
        if (avalabile_ads > 0)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                // HandleShowResult gets the outcome; skipped or failed views pay nothing and leave
                // the counter as it was.
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
        }
    }

    private void NoMoreAds()
    {
        PlayerPreferences.SetTimeFromServer(true);
        PlayerPreferences.SetTimeFromServer(false);
        TimerText.SetActive(true);
        transform.parent.parent.gameObject.SetActive(false);
    }

    public void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                Debug.Log("Ad was shown");
                GM.GivePlayerMoney(5000);
                avalabile_ads--;
                PlayerPrefs.SetInt("AvalabileADS", avalabile_ads);
                PlayerPreferences._avalabileAds = avalabile_ads;
                if (avalabile_ads == 0)
                {
                    NoMoreAds();
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad was skipped");

                break;
            case ShowResult.Failed:
                Debug.LogError("Error in loading the Ad");
                break;

        }
    }

}
