/*
 * Holds ad-related state in static fields. The initialized flag is set when the ad plugin reports
 * that it initialized successfully, and the remove-ads choice persists in PlayerPrefs.
 */
using UnityEngine;

public class PluginsInitialization : MonoBehaviour
{
    public static bool isRewarded;
    public static bool isConsent;
    public static bool isPluginInitialized = false;
    public static bool isRemoveAds {
        get {
            // A missing key reads as 0, so ads count as not removed until something sets this to
            // true.
            return (PlayerPrefs.GetInt("RemoveAds") == 1);
        }
        set {
            PlayerPrefs.SetInt("RemoveAds", value ? 1 : 0);
        }
    }
    // Use this for initialization
    void Awake()
    {
        RegisterEvents();
    }
    void RegisterEvents()
    {
        ConsoliAds.onConsoliAdsInitializationSuccess += onConsoliAdsInitialization;
    }
    void onConsoliAdsInitialization()
    {
        isPluginInitialized = true;
        Debug.Log("Plugins Initialized Successfully.....!!!");
    }

    public static void DesignAnalytics(string _str)
    {
    }
}
