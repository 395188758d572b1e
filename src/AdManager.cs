/*
 * Shows Appodeal interstitial, banner and rewarded ads behind three per-frame timers, and reports
 * finished ads through a Revive flag on InGameAdsController.Instance. Start initializes the SDK
 * and registers this component for its callbacks. Other scripts steer it by writing checkPoint,
 * watchAd, watchedAd and showAdsAtMinute before calling ShowInterstitial. Only rewardedTimer
 * survives restarts, through PlayerPrefs.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Drives interstitial, banner and rewarded ads and tracks the timers that gate them; it is
/// registered as its own interstitial and rewarded video listener in Start.
/// </summary>
public class AdManager : MonoBehaviour,IInterstitialAdListener,IRewardedVideoAdListener
{
    /// <summary>
    /// Update adds Time.deltaTime to each timer every frame, so every timer and threshold here
    /// counts seconds of play.
    /// </summary>
    public float interstitialTimer;
    public float rewardedTimer;
    public bool checkPoint;
    public bool watchAd;
    public bool watchedAd;
    /// <summary>
    /// ShowInterstitial lowers this gap to 60 after a respawn ad; a later checkpoint ad or
    /// LevelController.RespawnBeginning puts it back to 180.
    /// </summary>
    public float showAdsAtMinute = 180f;
    public float showRewardedAtMinute = 40f;
    /// <summary>
    /// Starts at 60 so neither LevelController check passes at first: RespawnCheckpoint revives
    /// only below 60, and TriggerDeath picks the checkpoint canvas only above 60.
    /// </summary>
    public float watchTimer = 60f;

    void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("rewardedTimer",rewardedTimer);
    }
    void Start()
    {
        PlayerPrefs.SetInt("DeathCounter", 1);
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.setTesting(false);
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
        rewardedTimer = PlayerPrefs.GetFloat("rewardedTimer", 0f);
    }

    // Update is called once per frame
    void Update()
    {
        interstitialTimer += Time.deltaTime;
        watchTimer += Time.deltaTime;
        rewardedTimer += Time.deltaTime;
    }  
        

    public void ShowBanner()
    {
        if (Appodeal.isLoaded(Appodeal.BANNER))
        {
            Debug.Log("POOF! A banner technically appears");
            Appodeal.show(Appodeal.BANNER_BOTTOM);
        }
    }

    public void HideBanner()
    {
        Debug.Log("POOF! No Banner");
        Appodeal.hide(Appodeal.BANNER);
    }
    
    public void ShowInterstitial()
    {
        Debug.Log("reached ShowInterstitial 2 :  " + showAdsAtMinute + "  .....  " + interstitialTimer);
        // Branches are tried in order. With timer 200, threshold 180, checkPoint false and
        // watchedAd false, the first branch shows an ad. With timer 100 and checkPoint and watchAd
        // both true, only the third branch matches, because it ignores the timer and watchedAd.
        if (interstitialTimer > showAdsAtMinute && !checkPoint && !watchedAd)
        {
            Debug.Log("POOF! You did it, you got an interstitial");
            Appodeal.show(Appodeal.INTERSTITIAL);
            interstitialTimer = 0;
        }
        else if (interstitialTimer > showAdsAtMinute && checkPoint && !watchedAd)
        {
            Debug.Log("POOF! You did it, you got an interstitial after a checkpoint");
            Appodeal.show(Appodeal.INTERSTITIAL);
            interstitialTimer = 0;
            showAdsAtMinute = 180f;
        }
        else if (checkPoint && watchAd)
        {
            // A respawn ad after a checkpoint also shortens the next gap to 60 seconds.
            Debug.Log("POOF! You did it, you got an interstitial after a checkpoint by watching an ad to respawn");
            Appodeal.show(Appodeal.INTERSTITIAL);
            interstitialTimer = 0;
            showAdsAtMinute = 60f;
        }
    }
    public void onInterstitialLoaded(bool isPrecache)
    {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad()
    {
        print("Interstitial failed");
    }

    public void onInterstitialShown()
    {
        print("Interstitial opened");
    }

    public void onInterstitialClosed()
    {
        // Only an ad requested by LevelController.RespawnButton revives. Clearing watchAd stops a
        // later close from reviving again, and watchTimer 0 opens LevelController's 60-second
        // revive window.
        if (watchAd)
        {
            watchAd = false;
            watchTimer = 0;
            watchedAd = true;
            InGameAdsController.Instance.Revive = true;
        }
        print("Interstitial closed");
    }

    public void onInterstitialClicked()
    {
        print("Interstitial clicked");
    }
    
    public void ShowRewarded()
    {
        // With no loaded video, or before 40 seconds have accrued, Revive is set at once, so the
        // revive never waits on a video.
        if (showRewardedAtMinute < rewardedTimer && Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Debug.Log("POOF! You did it, you got an interstitial");
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
        else
        {
            InGameAdsController.Instance.Revive = true;
        }
    }

    public void onRewardedVideoLoaded()
    {
        print("Video loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        print("Video failed");
    }

    public void onRewardedVideoShown()
    {
        print("Video shown");
    }

    public void onRewardedVideoClosed(bool finished)
    {
        print("Video closed");
    }

    public void onRewardedVideoFinished(int amount, string name)
    {
        // Revive is granted only on a finished video; onRewardedVideoClosed grants nothing.
        InGameAdsController.Instance.Revive = true;
    }
}
