// Stand-ins for the ad SDK (ConsoliAds) and the store (UnityIAP): each call writes one line of what
// it would do. No ad rewards anything, and the store answers unpaid: nothing is bought or restored.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance = new();

    public void HideBanner() => Console.WriteLine("ad: banner hidden");

    public void ShowBanner(int index) => Console.WriteLine("ad: banner " + index + " shown");

    public void ShowInterstitial(int index) => Console.WriteLine("ad: interstitial " + index + " shown");

    public void ShowRewardedVideo(int index) => Console.WriteLine("ad: rewarded video " + index + " shown, no reward");
}

public class UnityIAP
{
    public static UnityIAP Instance = new();

    public void RemoveAds() => Console.WriteLine("store: remove ads not bought (unpaid)");

    public void RestorePurchases() => Console.WriteLine("store: nothing to restore (unpaid)");
}
