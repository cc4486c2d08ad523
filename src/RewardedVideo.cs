/*
 * Preloads a rewarded ad for slot index when enabled, and sets the shared isRewarded flag once a
 * shown video reports that it completed.
 */
using UnityEngine;

public class RewardedVideo : MonoBehaviour
{
    public int index;
    void OnEnable()
    {
        if (PluginsInitialization.isPluginInitialized) {
            ConsoliAds.Instance.LoadRewarded(index);
        }
        ConsoliAds.onRewardedVideoAdCompletedEvent += GiveReward;
    }
    public void showRewardedVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(index);
            // The flag is cleared on each show, so only a completion after this show sets it to
            // true again.
            PluginsInitialization.isRewarded = false;
        }
    }
    public void GiveReward()
    {
			if (!PluginsInitialization.isRewarded)
            {
                PluginsInitialization.isRewarded = true;
            }
    }
    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= GiveReward;
    }
}
