using UnityEngine;

/// <summary>
/// Handles the ad-removal purchase and the rewarded-video callback.
/// </summary>
public class Purchases : MonoBehaviour, IGSSInAppPurchases
{
    bool purchaseSuccess;
    // Use this for initialization
    void Start()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoAdCompleted;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void purchaseIAppItem()
    {
        GSSInAppPurchases.PurchaseItem("com.example.brickshooter.remove", this);
    }

    //Success
    public void PurchaseSuccessful(string sku)
    {
        purchaseSuccess = true;
        // Only this SKU turns off ads and hides the purchase button. Any other SKU is just logged.
        if (sku == "com.example.brickshooter.remove"){
                   
            MyUtils.SetBool(MyConstants.IS_INAPP, true);
            // Instance finds the GameController in the current scene.
            GameController.Instance.inAppGO.SetActive(false);
        }
        Debug.Log("Purchase Success with SKU::" + sku);
    }

    //Failure
    public void PurchaseFailed(string sku)
    {
        Debug.Log("Purchase Cancelled with SKU::" + sku);
    }

    //Rewarded Video Ads
    public void showRewardedVideo()
    {
        ConsoliGSSUtills.showRewardedVideo();
    }

    //Rewarded Video Ads Callback: marks the video as watched, so GameController.ContinueGame grants the extra life
    public void onRewardedVideoAdCompleted()
    {
        AdsController.isRewardedVideoSuccess = true;
        Debug.Log("Rewarded Video Ad Shown...User shall be reawarded Here.");
    }
}
