/*
 * Routes the game's ad requests to the ad SDK singleton, each call passing its own fixed index.
 * Banner and interstitial calls, and hiding the banner, are skipped once the IS_INAPP flag is
 * saved, which Purchases sets after the remove-ads purchase; the rewarded video is shown
 * regardless. The static isRewardedVideoSuccess flag is set by Purchases' completion callback and
 * read, then cleared, by GameController.ContinueGame.
 */
using UnityEngine;

public class AdsController : Singleton<AdsController>
{
    public static bool isRewardedVideoSuccess;

    bool isAvailable;
    private void Awake()
    {
        // Keeps this object alive when GameController.Home reloads the scene.
        DontDestroyOnLoad(this);
    }
    #region Show Ads

    public void SHOW_MAIN_MENU_AD()
    {
        if (!MyUtils.GetBool(MyConstants.IS_INAPP))
        {
            ConsoliAds.Instance.ShowBanner(0);
        }        
    }

    public void SHOW_SELECTION_AD()
    {

        if (!MyUtils.GetBool(MyConstants.IS_INAPP))
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
    }

    public void SHOW_REWARDED_VIDEO_AD()
    {
        ConsoliAds.Instance.ShowRewardedVideo(1);
    }

    public bool IS_REWARDED_VIDEO_AVAILABLE()
    {
        isAvailable = ConsoliAds.Instance.IsRewardedVideoAvailable(1);
        return isAvailable;
    }

    public void SHOW_ON_PAUSE_AD()
    {
        if (!MyUtils.GetBool(MyConstants.IS_INAPP))
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
    }

    public void SHOW_GAME_EXIT_AD()
    {
        if (!MyUtils.GetBool(MyConstants.IS_INAPP))
        {
            ConsoliAds.Instance.ShowInterstitial(4);
        }       
    }


    public void HIDE_ADMOB_BANNER()
    {
        if (!MyUtils.GetBool(MyConstants.IS_INAPP))
        {
            ConsoliGSSUtills.hideBanner();
        }
    }
    #endregion
}
