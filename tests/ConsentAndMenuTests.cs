/*
 * Checks the start-up consent screen, the ad calls made from menus and panels, and the rotating
 * cross-promotion icons. Each test drives the example through text commands, then reads the scene,
 * the saved PlayerPrefs and the console log, and most ad checks rest on the exact lines written
 * there. A second Program.Start within a test stands for a later launch with the same PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConsentTests : GameTest
{
    [Fact]
    public void OkStartsTheAdsSavesTheConsentAndLoadsTheMenuFiveSecondsLater()
    {
        // At 4.9 seconds the scene must still be Consent and at 5.0 it must be Menu, which pins
        // the delay to five seconds.
        Run("call UserConsent Ok", "wait 4.9");
        Assert.Equal("Consent", Scene);
        Run("wait 0.1");
        Assert.Equal("Menu", Scene);
        Assert.Contains("ConsoliAds initialized, user consent True", Out);
        Assert.True(PluginsInitialization.isPluginInitialized);
        // Ok saves UserConsent as 1 and NoAdsAllow as 0.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("UserConsent"), PlayerPrefs.GetInt("NoAdsAllow")));
    }

    [Fact]
    public void NoStartsTheAdsWithoutConsentAndIsKeptForTheNextStart()
    {
        Run("call UserConsent No", "wait 5");
        Assert.Equal("Menu", Scene);
        Assert.Contains("ConsoliAds initialized, user consent False", Out);
        // The second start keeps the PlayerPrefs written by No, so the screen stays hidden and the
        // ad SDK starts again without consent.
        Program.Start();
        Assert.False(Object("UserConsent").activeSelf);
        Assert.Equal(2, Count("ConsoliAds initialized, user consent False"));
    }

    [Fact]
    public void AReturningPlayerSkipsTheScreenWithTheSavedChoice()
    {
        // Saving the choice before the restart imitates a player who answered on an earlier
        // launch.
        PlayerPrefs.SetInt("UserConsent", 1);
        Program.Start();
        Assert.False(Object("UserConsent").activeSelf);
        Assert.Contains("ConsoliAds initialized, user consent True", Out);
        Run("wait 5");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void ThePrivacyLinkIsThePolicysPage()
    {
        Run("call UserConsent PrivacyPolicy");
        Assert.Contains("OpenURL http://www.studio-three.example/privacypolicy.html", Out);
    }
}

public class AdTests : GameTest
{
    [Fact]
    public void PauseShowsTheBannerPlayHidesItAndResultPanelsShowAnInterstitial()
    {
        Play(0, 3);
        Run("call GameManager btnEvents OKObjective");
        Assert.Contains("ConsoliAds banner hidden", Out);
        Run("call GameManager btnEvents Pause");
        Assert.Contains("ConsoliAds banner 0 shown", Out);
        Run("call GameManager btnEvents Resume", "call GameManager btnEvents CrossRevive");
        Assert.Equal(1, Count("ConsoliAds interstitial 0 shown"));
        // The fail panel's TestingAd shows a second interstitial; Count tallies occurrences across
        // the whole log.
        Run("call FailPanel TestingAd");
        Assert.Equal(2, Count("ConsoliAds interstitial 0 shown"));
    }

    [Fact]
    public void RemovedAdsShowNoBannerAndNoInterstitial()
    {
        PluginsInitialization.isRemoveAds = true;
        Play(0, 3);
        Run("call GameManager btnEvents OKObjective", "call GameManager btnEvents Pause", "call GameManager btnEvents CrossRevive", "call FailPanel TestingAd");
        // Matching the bare words fails on any banner or interstitial line at all, shown or
        // hidden.
        Assert.DoesNotContain("banner", Out);
        Assert.DoesNotContain("interstitial", Out);
    }

    [Fact]
    public void TheMenuVideoIsGrantedOnceWatched()
    {
        Run("call UserConsent Ok", "wait 5");
        Assert.True(ConsoliAds.Instance.IsRewardedVideoAvailable(1));
        Run("call RewardedVideo showRewardedVideo", "watch");
        Assert.True(PluginsInitialization.isRewarded);
        Assert.False(ConsoliAds.Instance.IsRewardedVideoAvailable(1));
    }
}

public class CrossPromotionTests : GameTest
{
    static Image[] Icons => Enumerable.Range(0, 3).Select(i => Object(i.ToString()).GetComponent<Image>()).ToArray();

    [Fact]
    public void IconsChangeEveryFiveSecondsWhileShownAndAClickOpensThatIconsLink()
    {
        Run("call UserConsent Ok", "wait 5");
        IconInfo[] info = Object("CrossPromotion").GetComponent<RandomIconsHandling>().icon_info;
        // The object named 2 is the third of the images named 0 to 2; its expected link is found
        // by matching the sprite it shows.
        Run("click 2");
        Assert.Contains("OpenURL " + info.First(i => i.icon == Icons[2].sprite).link, Out);
        // Replaces every entry's sprite with a freshly named one, so the next refresh can be
        // spotted by name.
        void Rename(string name)
        {
            foreach (IconInfo icon in info)
            {
                icon.icon = new Sprite { name = name };
            }
        }
        Rename("Renewed");
        Run("wait 4.9");
        Assert.DoesNotContain(Icons, i => i.sprite.name == "Renewed");
        Run("wait 0.1");
        Assert.All(Icons, i => Assert.Equal("Renewed", i.sprite.name));
        // With the icons' parent hidden, ten more seconds bring no refresh, so the icons change
        // only while shown.
        Object("Icons").SetActive(false);
        Rename("Hidden");
        Run("wait 10");
        Assert.All(Icons, i => Assert.Equal("Renewed", i.sprite.name));
    }

    [Fact]
    public void EachRoundPicksDistinctIcons()
    {
        Run("call UserConsent Ok", "wait 5");
        // Twenty refreshes, five seconds apart, each checked for three different sprites among the
        // three images.
        for (int round = 0; round < 20; round++)
        {
            Assert.Equal(3, Icons.Select(i => i.sprite).Distinct().Count());
            Run("wait 5");
        }
    }
}
