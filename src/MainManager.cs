/*
 * Initializes the game's singleton managers and the AppLovin SDK at startup, then loads the menu
 * scene. It also routes interstitial ad requests: a preloaded AppLovin ad is shown if one is
 * ready, and otherwise AdMob is used. AppLovin events sent to this object preload the next ad
 * after one closes and switch to AdMob when a load fails. Both ad paths return early when
 * SaveScore's DisableAds flag is set.
 */
using UnityEngine;

public class MainManager : Singleton<MainManager> 
{
    [SerializeField]
    public SuperSonicBehaviour TheSuperSonicBehaviour;

    // Use this for initialization
    void Start() 
    {
        // START: AppLovin Initialization ------------------------
        AppLovin.InitializeSdk();
        // The listener name should match this GameObject so that AppLovin events reach
        // onAppLovinEventReceived.
        AppLovin.SetUnityAdListener("MainManager");
        AppLovin.PreloadInterstitial();
        // END: AppLovin Initialization --------------------------

        Singleton<SaveScore>.Instance.Initialize();
        // SaveScore is initialized before this line; the ad methods read its DisableAds flag.
        Singleton<GameManager>.Instance.Initialize();
        Singleton<CustomizationManager>.Instance.Initialize();
        Singleton<AudioManager>.Instance.Initialize();

        if (TheSuperSonicBehaviour != null)
        {
            TheSuperSonicBehaviour.Initialize();
        }
        else
        {
            Debug.LogError("!!!!!!!!!!!!!!!!!!!!!! You have not assigned the super sonic behaviour");
        }

        // Loading the menu screen
        Application.LoadLevel(Constants.MENU_SCREEN_SCENE_NUMBER);
    }

    public void ShowAd()
    {
        if (Singleton<SaveScore>.Instance.DisableAds == true)
        {
            return;
        }

        // Avoids stacking a second request while an interstitial is on screen.
        if(AppLovin.IsInterstitialShowing())
        {
            return;
        }

        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }
        else
        {
            ShowAdMobAd();
        }
    }

    public void ShowAdMobAd()
    {
        if (Singleton<SaveScore>.Instance.DisableAds == true)
        {
            return;
        }

        AdmobAd.Instance().Init("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
        // Only loads the AdMob interstitial; nothing here displays it.
        AdmobAd.Instance().LoadInterstitialAd();
    }

    void onAppLovinEventReceived(string ev) 
    {
        if (ev.Contains("DISPLAYEDINTER")) 
        {
            // An ad was shown.
        }
        else if (ev.Contains("HIDDENINTER")) 
        {
            // An ad was closed; preload the next one.
            AppLovin.PreloadInterstitial();
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            Debug.Log ("loaded!");
        }
        else if (string.Equals(ev, "LOADINTERFAILED"))
        {
            Debug.Log ("failed!");
            // A failed AppLovin load falls back to AdMob. This branch matches the whole string
            // exactly, while the others match substrings.
            ShowAdMobAd();
        }
    }
}
