// Stand-in for the ad service, which cannot be had here: it logs each request and shows no ad.
using UnityEngine;

public class AdsManager
{
    static AdsManager instance;
    public static AdsManager Instance => instance ??= new AdsManager();

    public void ShowInterstitial() => Debug.Log("AdsManager: interstitial requested");

    public void ShowUnityAdd() => Debug.Log("AdsManager: ad requested");
}
