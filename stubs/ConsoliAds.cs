// Stand-in for the ConsoliAds ad SDK: it prints what it would show and holds the rewarded videos
// that are loaded. The completed event is raised only by Watch, when the player has watched the
// showing video to its end.
using System;
using System.Collections.Generic;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; internal set; } = new ConsoliAds();
    public static event Action onConsoliAdsInitializationSuccess;
    public static event Action onRewardedVideoAdCompletedEvent;
    readonly HashSet<int> loaded = new HashSet<int>();
    int showing = -1;

    public void initialize(bool userConsent)
    {
        Console.WriteLine("ConsoliAds initialized, user consent " + userConsent);
        onConsoliAdsInitializationSuccess?.Invoke();
    }

    public void ShowBanner(int index) => Console.WriteLine("ConsoliAds banner " + index + " shown");
    public void HideBanner() => Console.WriteLine("ConsoliAds banner hidden");
    public void ShowInterstitial(int index) => Console.WriteLine("ConsoliAds interstitial " + index + " shown");
    public void MoreFunURL() => Console.WriteLine("ConsoliAds more apps page opened");
    public void LoadRewarded(int index) => loaded.Add(index);
    public bool IsRewardedVideoAvailable(int index) => loaded.Contains(index);

    public void ShowRewardedVideo(int index)
    {
        if (loaded.Remove(index))
        {
            showing = index;
            Console.WriteLine("ConsoliAds rewarded video " + index + " showing");
        }
    }

    internal void Watch()
    {
        if (showing < 0) return;
        Console.WriteLine("ConsoliAds rewarded video " + showing + " completed");
        showing = -1;
        onRewardedVideoAdCompletedEvent?.Invoke();
    }

    public override string ToString() => "ConsoliAds loaded [" + string.Join(", ", loaded) + "]" + (showing < 0 ? "" : " showing " + showing);
}
