/*
 * Shows the interstitial for slot index each time the object is enabled, if the ad plugin is ready
 * and ads were not removed. TestingAd does the same on demand and writes log lines.
 */
using UnityEngine;

public class ShowAds : MonoBehaviour
{
    public int index;
    
    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowInterstitial(index);
        }
    }

    public void TestingAd()
    {
        Debug.Log("222222222222222222222222222222222222222222222222222");
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            Debug.Log("11111111111111111111111111111111");
            ConsoliAds.Instance.ShowInterstitial(index);
        }
    }
}
