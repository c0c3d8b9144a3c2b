// Stand-in for Gley Mobile Ads' Advertisements (no ad network here): no ad is ever available.
using UnityEngine.Events;

// Show* do nothing and never call back.
public class Advertisements
{
    static Advertisements instance;
    public static Advertisements Instance { get { return instance ?? (instance = new Advertisements()); } }

    public bool IsInterstitialAvailable() { return false; }
    public bool IsRewardVideoAvailable() { return false; }
    public void ShowInterstitial(UnityAction InterstitialClosed = null) { }
    public void ShowRewardedVideo(UnityAction<bool> CompleteMethod) { }
}
