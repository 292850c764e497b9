/*
 * Shows the "video" ad placement on Start when the player is not ad-free, then clears
 * PlayerPreferences._canShowAd so the check is not repeated.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAd : MonoBehaviour
{

    public void ShowAd()
    {
  
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("AdFree") == 0 && PlayerPreferences._canShowAd)
        {
            // When OLD_ACCOUNT is 0 the ad is skipped, but the flag is still cleared.
            int old = PlayerPrefs.GetInt(PlayerPreferencesID.OLD_ACCOUNT);
            if (old != 0)
            {
                ShowAd();
            }
            PlayerPreferences._canShowAd = false;
        }
    }
}
