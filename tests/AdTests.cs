/*
 * Checks AdManager against the Appodeal class here, whose shown ads finish at once and call their
 * listeners. The checks cover what Start loads and resets, when a banner, an interstitial or a
 * rewarded video shows, when closing one grants a revive through InGameAdsController, and whether
 * the rewarded timer outlasts a quit and relaunch. The tests use level and Logged, inherited from
 * Played; the first test relaunches its own level after setting prefs and ad state.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using Xunit;

public class AdTests : Played
{
    [Fact]
    public void StartInitialisesTheAdsAndTheAttemptsStartFromOne()
    {
        PlayerPrefs.SetInt("DeathCounter", 7);
        // Cleared so that the check sees only what Start initialises: 1 | 2 | 4 = 7.
        Appodeal.loaded = 0;
        Appodeal.testing = true;
        level = Level.Launch();
        Assert.Equal(Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO, Appodeal.loaded);
        Assert.False(Appodeal.testing);
        Assert.Equal(1, level.playerController.deathCounter);
        Appodeal.show(Appodeal.INTERSTITIAL);
        Appodeal.show(Appodeal.REWARDED_VIDEO);
        Assert.Equal(1, Logged("Interstitial closed"));
        Assert.Equal(1, Logged("Video closed"));
    }

    [Fact]
    public void BannerShowsAtTheBottomOnlyWhenLoadedAndHides()
    {
        level.ads.ShowBanner();
        Assert.True(Appodeal.bannerShown);
        level.ads.HideBanner();
        Assert.False(Appodeal.bannerShown);
        Appodeal.loaded &= ~Appodeal.BANNER;
        level.ads.ShowBanner();
        Assert.False(Appodeal.bannerShown);
    }

    [Fact]
    public void InterstitialShowsInOneOfThreeBranchesOrNotAtAll()
    {
        var ads = level.ads;
        // Four cases in turn: a timer of 181 shows an ad and resets the timer to 0; a timer of 100
        // shows nothing; a checkpoint with showAdsAtMinute 60 shows an ad, resets the timer and
        // moves the minute mark to 180; and an ad that was asked for and watched shows and sets
        // the mark back to 60.
        ads.interstitialTimer = 181f;
        ads.ShowInterstitial();
        Assert.Equal((1, 0f), (Logged("Interstitial opened"), ads.interstitialTimer));
        ads.interstitialTimer = 100f;
        ads.ShowInterstitial();
        Assert.Equal((1, 100f), (Logged("Interstitial opened"), ads.interstitialTimer));
        ads.checkPoint = true;
        ads.showAdsAtMinute = 60f;
        ads.ShowInterstitial();
        Assert.Equal((2, 0f, 180f), (Logged("Interstitial opened"), ads.interstitialTimer, ads.showAdsAtMinute));
        ads.watchAd = true;
        ads.watchedAd = true;
        ads.ShowInterstitial();
        Assert.Equal((3, 60f), (Logged("Interstitial opened"), ads.showAdsAtMinute));
    }

    [Fact]
    public void InterstitialClosingGrantsAReviveOnlyWhenTheAdWasAskedFor()
    {
        Appodeal.show(Appodeal.INTERSTITIAL);
        Assert.False(InGameAdsController.Instance.Revive);
        Assert.False(level.ads.watchedAd);
        level.ads.watchAd = true;
        Appodeal.show(Appodeal.INTERSTITIAL);
        Assert.True(InGameAdsController.Instance.Revive);
        Assert.Equal((false, true, 0f), (level.ads.watchAd, level.ads.watchedAd, level.ads.watchTimer));
    }

    [Fact]
    public void RewardedVideoShowsAfter40SecondsOfPlayOtherwiseTheReviveComesAtOnce()
    {
        level.ads.ShowRewarded();
        Assert.True(InGameAdsController.Instance.Revive);
        InGameAdsController.Instance.Revive = false;
        // 41 s is 2460 frames, past the 40 s that the test's name gives.
        Level.Play(41f);
        level.ads.ShowRewarded();
        Assert.True(InGameAdsController.Instance.Revive);
        Assert.Equal(1, Logged("Video shown"));
        Appodeal.loaded &= ~Appodeal.REWARDED_VIDEO;
        level.ads.ShowRewarded();
        Assert.Equal(1, Logged("Video shown"));
    }

    [Fact]
    public void RewardedTimerIsSavedAtQuitAndRestoredAtTheNextStart()
    {
        Level.Play(2f);
        var played = level.ads.rewardedTimer;
        Assert.Equal(2f, played, 1);
        Host.Broadcast("OnApplicationQuit");
        level = Level.Launch();
        // Launch runs one frame, which adds 1/60 s to the restored time.
        Assert.Equal(played + 1f / 60f, level.ads.rewardedTimer, 3);
    }
}
