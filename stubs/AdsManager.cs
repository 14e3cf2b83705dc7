// Stand-in for the game's ad and analytics service (not its code). Ads and stats are logged;
// no ad is ever available unless a test's own call sets one.
using UnityEngine;

public enum CurrentScreen { Splash, MainMenu, Exit, LevelSelection, Loading, GamePlay, LevelPaused, LevelComplete, LevelFailed }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public CurrentScreen screen;
    public string moreAppsLink = "https://store.example/developer/apps";
    public string rateUsLink = "https://store.example/app/rate";
    public bool rewardedVideoReady, interstitialReady;

    void Awake()
    {
        if (Instance && Instance != this) { Destroy(gameObject); return; }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowAdd(int id) => Debug.Log("Ad: interstitial " + id + " requested, none shown");
    public void ShowAdd1(int id) => ShowAdd(id);
    public void ShowBanner(int id) => Debug.Log("Ad: banner " + id + " requested, none shown");
    public void HideBanner() => Debug.Log("Ad: banner hidden");
    public void ShowStat(string name) => Debug.Log("Stat: " + name);
    public bool RewardedVideoAvaible(int id) => rewardedVideoReady;
    public bool InterstitialAvaible(int id) => interstitialReady;
    public void ShowRewardedVideo(int id) => Debug.Log("Ad: rewarded video " + id);
    public void BindReward(int rewardType) { }
    public void UnBindReward(int rewardType) { }
    public void OpenMoreAppsLink() => Application.OpenURL(moreAppsLink);
    public void OpenRateUsLink() => Application.OpenURL(rateUsLink);
}
