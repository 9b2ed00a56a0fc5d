// Stands in for the game's door to the ad services (AdMob, Unity Ads), which are not rebuilt here:
// each call writes what would show, and the rewarded video counts as watched and pays its reward.
using UnityEngine;

public class ServicesManager : MonoBehaviour
{
    public static ServicesManager instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void InitializeAdmob()
    {
        print("[ads] AdMob initialized");
    }

    public void InitializeUnityAds()
    {
        print("[ads] Unity Ads initialized");
    }

    public void ShowInterstitialAdmob()
    {
        print("[ads] AdMob interstitial shows");
    }

    public void ShowInterstitialUnityAds()
    {
        print("[ads] Unity Ads interstitial shows");
    }

    public void ShowRewardedVideoAdAdmob()
    {
        print("[ads] AdMob rewarded video shows, watched to the end");
        GameManager.instance.SecondChance();
    }
}
