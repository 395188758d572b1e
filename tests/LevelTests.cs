/*
 * Drives a freshly launched level through frames, touches and controller button calls, then checks
 * canvases, positions, counters, music, leaderboard reports and captured log lines. Each test gets
 * a new level from the Played constructor, which also clears PlayerPrefs and captures console
 * output for Logged. Several tests chain a death, a retry or revive and further frames, because
 * the behaviour under test depends on the order of those steps and on the ads controller's flags
 * and timers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Played
{
    LevelController Controller => level.levelController;

    /// <summary>
    /// Transform.Find looks up the named child, so the helper reads the UI Text on that child of
    /// the given canvas.
    /// </summary>
    static string Text(GameObject canvas, string child) => canvas.transform.Find(child).GetComponent<Text>().text;

    /// <summary>
    /// Dying after checkpoint 0 brings up the after-checkpoint canvas, and its respawn button pays
    /// with an ad; callers expect one "Interstitial opened" log from this.
    /// </summary>
    void PassCheckpointAndRespawnByAd()
    {
        level.Touch(level.checkpoints[0].transform);
        Controller.TriggerDeath("Saw");
        Controller.RespawnButton();
    }

    [Fact]
    public void DeathShowsTheFloorReportsTheRoundedCompletionAndStopsTheMusic()
    {
        // 99.2 away in a straight line from 0PercentPoint, with 100PercentPoint 200 away: 49.6%.
        level.player.transform.position = new Vector3(59.52f, 79.36f, 0f);
        Controller.TriggerDeath("Hit a spike");
        // The same 49.6% shows as 49 here but is reported as 50 below, so the displayed figure
        // drops the fraction while the leaderboard value is rounded.
        Assert.Equal("You Ran 49%", Text(Controller.deathCanvas, "Completion"));
        Assert.Equal("Hit a spike", Text(Controller.deathCanvas, "Death Message"));
        Assert.Contains(Social.reports, r => r.id == GPGSIds.leaderboard_the_road && r.value == 50);
        Assert.False(level.music.isPlaying);
        // With no checkpoint passed, only the plain death canvas is shown.
        Assert.False(Controller.deathCanvasAfterCheckPoint.activeSelf);
    }

    [Fact]
    public void DeathAfterACheckpointOffersTheAdUnlessOneWasWatchedWithin60Seconds()
    {
        level.Touch(level.checkpoints[0].transform);
        Controller.TriggerDeath("Saw");
        Assert.Equal("Saw", Text(Controller.deathCanvasAfterCheckPoint, "Death Message"));
        Assert.False(Controller.deathCanvas.activeSelf);
        // The first canvas is hidden so that the next check sees only what the second death opens.
        Controller.deathCanvasAfterCheckPoint.SetActive(false);
        // A watch timer of 30 counts as an ad seen within the last 60 seconds, so the second death
        // falls back to the plain canvas.
        level.ads.watchTimer = 30f;
        Controller.TriggerDeath("Saw");
        Assert.True(Controller.deathCanvas.activeSelf);
        Assert.False(Controller.deathCanvasAfterCheckPoint.activeSelf);
    }

    [Fact]
    public void RetryRestartsTheLevelAsTheNextAttemptKeepingTheAdsController()
    {
        level.ads.watchedAd = true;
        Level.Play(1f);
        Controller.TriggerDeath("Hit a spike");
        Controller.HideDeathCanvas();
        // Retrying does not reload at once; the old level stays current until frames are run.
        Assert.Same(level, Level.current);
        Level.Play(2f / 60f);
        // Unity's overloaded == reports a destroyed object as null, which a plain null assertion
        // would not detect.
        Assert.True(level.player == null);
        Assert.True(Level.current.ads == null);
        // The new level holds no ads reference, so the controller is located by name, showing the
        // old object survived the reload with its flag reset and its timer still counting.
        Assert.Same(level.ads.gameObject, GameObject.Find("AdsController"));
        Assert.False(level.ads.watchedAd);
        Assert.True(level.ads.interstitialTimer > 1f);
        Assert.Equal(2, Level.current.playerController.deathCounter);
    }

    [Fact]
    public void RKeyOrAnAdReviveRestartsFromTheBeginningWithNoCheckpointBetween1And8()
    {
        // Holding R restarts the level and counts as a further attempt.
        Host.keysHeld.Add(KeyCode.R);
        Level.Play(2f / 60f);
        Assert.Equal(2, Level.current.playerController.deathCounter);
        // Per the test name, checkpoint 9 lies outside 1 to 8, so the ad revive restarts from the
        // start and resets the checkpoint to 0.
        Level.current.levelController.currentCheckpoint = 9;
        InGameAdsController.Instance.Revive = true;
        Level.Play(2f / 60f);
        Assert.Equal(3, Level.current.playerController.deathCounter);
        Assert.Equal(0, Level.current.levelController.currentCheckpoint);
    }

    [Fact]
    public void CheckpointTouchRecordsItAndShowsTheBannerForOneSecond()
    {
        var checkpoint = level.checkpoints[1].GetComponent<CheckpointScript>();
        level.Touch(checkpoint);
        // Touching index 1 records checkpoint 2, so recorded numbers are one higher than the array
        // index.
        Assert.Equal(2, Controller.currentCheckpoint);
        Assert.True(level.ads.checkPoint);
        // At 0.9 s the banner is still up, and at 1.1 s it is gone.
        Level.Play(0.9f);
        Assert.True(checkpoint.checkpointPassedCanvas.activeSelf);
        Level.Play(0.2f);
        Assert.False(checkpoint.checkpointPassedCanvas.activeSelf);
    }

    [Fact]
    public void AdPaidRespawnRevivesAtTheCheckpoint()
    {
        // Hiding the wall first lets the later check show that respawning re-enables it.
        Controller.secretWall[0].SetActive(false);
        PassCheckpointAndRespawnByAd();
        Assert.Equal(1, Logged("Interstitial opened"));
        Assert.Equal(new Vector3(50f, 0f, 0f), level.player.transform.position);
        Assert.Equal(2, level.playerController.deathCounter);
        Assert.Equal(12f, level.music.time);
        Assert.True(Controller.secretWall[0].activeSelf);
        Assert.Equal(new Vector3(50f, 3f, 0f), Controller.parallaxesA[0].position);
        Assert.Equal(new Vector3(50f, 5f, 0f), Controller.parallaxesB[0].position);
        // The attempt counter clone appears only after a frame, placed 2 units above the respawned
        // player.
        Host.Frame();
        var counter = GameObject.Find("DeathCounter(Clone)");
        Assert.Equal(new Vector3(50f, 2f, 0f), counter.transform.position);
        Assert.Equal("Attempt 2", counter.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void RetryRevivesAtTheCheckpointWithNoNewAdOnlyWithin60SecondsOfTheAd()
    {
        PassCheckpointAndRespawnByAd();
        // Within 60 seconds of the ad, a retry revives at the checkpoint without another
        // interstitial, taking the count to 3.
        Level.Play(2f);
        Controller.TriggerDeath("Saw");
        Controller.HideDeathCanvas();
        Host.Frame();
        Assert.Equal(1, Logged("Interstitial opened"));
        Assert.Equal(3, level.playerController.deathCounter);
        // Once 60 more seconds have passed, the next death offers the ad canvas again, and the
        // retry does not revive, so the count stays at 3.
        Level.Play(60f);
        Controller.TriggerDeath("Saw");
        Controller.HideDeathCanvas();
        Host.Frame();
        Assert.Equal(3, level.playerController.deathCounter);
        Assert.True(Controller.deathCanvasAfterCheckPoint.activeSelf);
    }

    [Fact]
    public void SettingsPauseThePlayerAndClosingThemResumes()
    {
        // ShowSettings toggles the panel; the first call opens it and hides the retry area, and
        // the second closes it.
        Controller.ShowSettings();
        Assert.True(Controller.shareButton.activeSelf);
        Assert.False(Controller.retryAreaCanvas.activeSelf);
        var x = level.player.transform.position.x;
        Level.Play(1f);
        // The player's x does not change during a second with settings open.
        Assert.Equal(x, level.player.transform.position.x);
        Controller.ShowSettings();
        Assert.False(Controller.settingsCanvas.activeSelf);
        Assert.True(Controller.retryAreaCanvas.activeSelf);
        Level.Play(1f);
        Assert.True(level.player.transform.position.x > x);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Controller.OpenTwitterLink();
        Controller.OpenDiscordLink();
        Controller.OpenFacebookLink();
        Controller.OpenAPPODEALPrivacyPolicy();
        // Each of the four link methods logs one https address; only one of them is the privacy
        // policy.
        Assert.Equal(4, Logged("OpenURL https://"));
        Assert.Equal(1, Logged("OpenURL https://www.appodeal.com/home/privacy-policy/"));
    }

    [Fact]
    public void MusicFadesBackInOverOneAndAHalfSecondsAfterARespawn()
    {
        level.Touch(level.checkpoints[0].transform);
        InGameAdsController.Instance.Revive = true;
        Level.Play(0.75f);
        // Halfway through the 1.5 second fade the volume is near 0.5, and it reaches 1 at the end.
        Assert.InRange(level.music.volume, 0.45f, 0.55f);
        Level.Play(0.75f);
        Assert.Equal(1f, level.music.volume);
    }

    [Fact]
    public void PlayerRunsWhileAliveAndRevivesStillAsTheNextAttempt()
    {
        var x = level.player.transform.position.x;
        Level.Play(1f);
        level.playerController.alive = 0;
        Level.Play(1f);
        // Only the first second, while alive, moves the player: 10 units per second, checked to 3
        // decimal places.
        Assert.Equal(x + 10f, level.player.transform.position.x, 3);
        // A nonzero velocity lets the next checks show that Revive clears it.
        level.player.GetComponent<Rigidbody2D>().velocity = new Vector2(3f, -4f);
        level.playerController.Revive(new Vector3(5f, 1f, 0f));
        Assert.Equal(new Vector3(5f, 1f, 0f), level.player.transform.position);
        Assert.Equal(new Vector2(0f, 0f), level.player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal((1, 2), (level.playerController.alive, level.playerController.deathCounter));
        // Sending the collision message directly to the player records the ground's height of -1.
        level.player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = level.ground });
        Assert.Equal(-1f, level.playerController.groundHeight);
    }

    [Fact]
    public void CameraKeepsItsXOffsetAndEasesToTheGroundHeight()
    {
        Assert.Equal((1280, 720, true, 60), (Screen.width, Screen.height, Screen.fullScreen, Application.targetFrameRate));
        var camera = Camera.main.transform;
        var offset = camera.position.x - level.player.transform.position.x;
        level.player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = level.ground });
        Level.Play(0.5f);
        // After half a second the camera keeps its x offset from the player but is still easing
        // vertically toward -1.
        Assert.Equal(offset, camera.position.x - level.player.transform.position.x, 3);
        Assert.InRange(camera.position.y, -0.9f, 0.9f);
        Level.Play(3f);
        // After 3 more seconds the camera y settles at the ground height of -1, to one decimal
        // place.
        Assert.Equal(-1f, camera.position.y, 1);
    }

    [Fact]
    public void AttemptCounterFollowsTheCountLeavesAfterTwoSecondsAndReportsTheTenthDeath()
    {
        var counter = GameObject.Find("DeathCounter").GetComponent<TextMesh>();
        Assert.Equal("Attempt 1", counter.text);
        level.Touch(level.checkpoints[0].transform);
        InGameAdsController.Instance.Revive = true;
        Level.Play(2.1f);
        // The captured component now reads "Attempt 2", but the original object can no longer be
        // found by name; only its clone remains.
        Assert.Equal("Attempt 2", counter.text);
        Assert.Null(GameObject.Find("DeathCounter"));
        Assert.NotNull(GameObject.Find("DeathCounter(Clone)"));
        level.playerController.deathCounter = 10;
        // Raising the count to 10 and running one frame reports the deaths achievement as complete
        // with the value 100.
        Host.Frame();
        Assert.Contains(Social.reports, r => r.id == GPGSIds.achievement_10_deaths && r.value == 100);
    }
}
