// Stand-ins for the outside services that src/ calls, none of them rebuilt: the ConsoliAds ad
// service (prints what it shows; a rewarded video is always available and showing one raises the
// completed event), the GSS in-app store (answers unpaid: the listener is told the purchase failed)
// and Firebase analytics (prints the event).
using System;
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();
    public static event Action onRewardedVideoAdCompletedEvent;

    public void ShowBanner(int sceneIndex) => Debug.Log("ad: banner " + sceneIndex);
    public void ShowInterstitial(int sceneIndex) => Debug.Log("ad: interstitial " + sceneIndex);
    public bool IsRewardedVideoAvailable(int sceneIndex) => true;

    public void ShowRewardedVideo(int sceneIndex)
    {
        Debug.Log("ad: rewarded video " + sceneIndex);
        onRewardedVideoAdCompletedEvent?.Invoke();
    }
}

public static class ConsoliGSSUtills
{
    public static void hideBanner() => Debug.Log("ad: banner hidden");
    public static void showRewardedVideo() => ConsoliAds.Instance.ShowRewardedVideo(0);
}

public interface IGSSInAppPurchases
{
    void PurchaseSuccessful(string sku);
    void PurchaseFailed(string sku);
}

public static class GSSInAppPurchases
{
    public static void PurchaseItem(string sku, IGSSInAppPurchases listener)
    {
        Debug.Log("store: purchase " + sku);
        listener.PurchaseFailed(sku);
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Debug.Log($"firebase: {name} {parameterName}={parameterValue}");
    }
}
