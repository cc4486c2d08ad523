/*
 * When enabled after the ad plugin has initialized, this shows the banner in slot 0 or hides it,
 * depending on isBanner, unless ads were removed.
 */
using UnityEngine;

public class Banner : MonoBehaviour
{
    public bool isBanner;

    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            if (!PluginsInitialization.isRemoveAds)
            {
                if (isBanner)
                {
                    ConsoliAds.Instance.ShowBanner(0);
                }
                else
                {
                    ConsoliAds.Instance.HideBanner();
                }
            }
        }
    }
}
