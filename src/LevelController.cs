/*
 * Runs the level's death and respawn cycle. TriggerDeath works out how far the player got, submits
 * it to a leaderboard and shows one of two death canvases. Respawn, reached from Update or the UI
 * buttons, revives at the checkpoint numbered by currentCheckpoint or reloads the scene. The
 * AdManager on the object named AdsController decides which canvas appears and whether a
 * checkpoint revive happens, while the InGameAdsController Revive flag forces one.
 */
using System;
using System.Net.Mime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    //Checkpoints
    public CheckpointData Checkpoint1;
    public CheckpointData Checkpoint2;
    public CheckpointData Checkpoint3;
    public CheckpointData Checkpoint4;
    public CheckpointData Checkpoint5;
    public CheckpointData Checkpoint6;
    public CheckpointData Checkpoint7;
    public CheckpointData Checkpoint8;
    /// <summary>
    /// CheckpointScript sets this value; 1 to 8 select Checkpoint1 to Checkpoint8 in Respawn, and 0
    /// or any other value reloads the scene.
    /// </summary>
    public int currentCheckpoint;


    //canvas for death stuff
    public GameObject deathCounterPrefab;
    public GameObject deathCanvas;
    public GameObject deathCanvasAfterCheckPoint;
    public GameObject settingsCanvas;
    public GameObject shareButton;
    public GameObject retryAreaCanvas;
    public GameObject[] secretWall;
    public float completion;

    public long highScore;
    
    GameObject adsControllerGO;
    InGameAdsController adsControllerScript;

    //Player
    GameObject playerGO;
    PlayerController playerController;

    [HideInInspector]
    public bool respawn;

    //Camera
    AudioSource music;

    //Delta
    float fadeInTime = 1.5f;

    GameObject parallaxesGO;

    public Transform[] parallaxesA;
    public Transform[] parallaxesB;
    
    public GameObject initialPositionObjectA;
    public GameObject initialPositionObjectB;
    
    public Vector3 initialPositionA;
    public Vector3 initialPositionB;

    private Transform zeroPercent;
    private Transform hundredPercent;

    void Start()
    {
        adsControllerGO = GameObject.Find("AdsController");
        adsControllerScript = adsControllerGO.GetComponent<InGameAdsController>();
        
        playerGO = GameObject.FindGameObjectWithTag("Player");
        parallaxesGO = GameObject.Find("Parallaxes");
        playerController = playerGO.GetComponent<PlayerController>();
        music = Camera.main.GetComponent<AudioSource>();
        respawn = false;
        initialPositionA = initialPositionObjectA.transform.position;
        initialPositionB = initialPositionObjectB.transform.position;

        // Completion is measured between these two named scene objects, so both must exist when
        // Start runs.
        zeroPercent = GameObject.Find("0PercentPoint").transform;
        hundredPercent = GameObject.Find("100PercentPoint").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Respawn runs once per frame while any trigger holds. Respawn clears respawn and every
        // respawn path clears Revive, which stops repeats.
        if (Input.GetKeyDown(KeyCode.R) || adsControllerScript.Revive || respawn)
        {
            Respawn();
        }

        if (music.volume < 1f)
        {
            // Fades the music in over fadeInTime: starting from volume 0, each 60 fps frame adds
            // about 0.011, so volume reaches 1 after roughly 1.5 seconds.
            music.volume = music.volume + Time.deltaTime / fadeInTime;
        }
    }

    //Respawn the player at checkpoints
    public void RespawnBeginning()
    {
        // Puts AdManager back to the 180-second gap and clears watchedAd before reloading the
        // current scene by build index.
        adsControllerGO.GetComponent<AdManager>().showAdsAtMinute = 180f;
        adsControllerGO.GetComponent<AdManager>().watchedAd = false;
        
        
        
        adsControllerScript.Revive = false;
        deathCanvas.SetActive(false);
        deathCanvasAfterCheckPoint.SetActive(false);
        settingsCanvas.SetActive(false);
        
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        
    }

    public void RespawnCheckpoint(CheckpointData checkpointData)
    {
        // Without a forced Revive, an interstitial is requested first. The revive then happens
        // only if AdManager.watchTimer is under 60, that is, within 60 seconds of a respawn ad
        // closing. At 75, for example, nothing below runs and the canvases stay as they are.
        if (!adsControllerScript.Revive)

        {
            adsControllerScript.ShowInterstitial();
            if (adsControllerGO.GetComponent<AdManager>().watchTimer < 60f )
            {
                adsControllerScript.Revive = false;
                deathCanvas.SetActive(false);
                deathCanvasAfterCheckPoint.SetActive(false);
                adsControllerScript.Revive = false;
                settingsCanvas.SetActive(false);
                // Seeks the music to the time stored for this checkpoint, so the track matches the
                // restored position.
                Camera.main.GetComponent<AudioSource>().time = checkpointData.timeMusic;
                playerController.Revive(checkpointData.checkpoint.transform.position);
                Instantiate(deathCounterPrefab,
                    checkpointData.checkpoint.transform.position + new Vector3(0f, 2f, 0f),
                    checkpointData.checkpoint.transform.rotation);
                {
                    // Each layer goes to its position captured in Start plus the checkpoint
                    // position, so every respawn at a given checkpoint puts the backgrounds in the
                    // same place.
                    foreach (var parallax in parallaxesA)
                    {
                        parallax.position =
                            initialPositionA + checkpointData.checkpoint.transform.position;
                    }

                    foreach (var parallax in parallaxesB)
                    {
                        parallax.position =
                            initialPositionB + checkpointData.checkpoint.transform.position;
                    }
                }
            }
            

        }

        else
        {
            // A forced Revive skips the interstitial and the watchTimer check and revives at once;
            // the settings canvas is left as it is.
            adsControllerScript.Revive = false;
            deathCanvas.SetActive(false);
            deathCanvasAfterCheckPoint.SetActive(false);
            adsControllerScript.Revive = false;
            Camera.main.GetComponent<AudioSource>().time = checkpointData.timeMusic;
            playerController.Revive(checkpointData.checkpoint.transform.position);
            Instantiate(deathCounterPrefab,
                checkpointData.checkpoint.transform.position + new Vector3(0f, 2f, 0f),
                checkpointData.checkpoint.transform.rotation);
            {
                foreach (var parallax in parallaxesA)
                {
                    parallax.position =
                        initialPositionA + checkpointData.checkpoint.transform.position;
                }

                foreach (var parallax in parallaxesB)
                {
                    parallax.position =
                        initialPositionB + checkpointData.checkpoint.transform.position;
                }
            }
        }
    }

    public void TriggerDeath(string causeOfDeath)
    {
        // This is a straight-line distance ratio in percent: with the zero point at (0,0), the
        // hundred point at (500,0) and the player at (125,0), it gives 125*100/500 = 25.
        completion = ((Vector3.Distance(zeroPercent.position, playerGO.transform.position) * 100f) /
                      Vector3.Distance(zeroPercent.position, hundredPercent.position));
       
        // Convert.ToInt64 rounds to nearest with ties to even, while the canvas text uses
        // Mathf.Floor, so 24.7 is submitted as 25 but shown as 24%.
        Social.ReportScore(Convert.ToInt64(completion), GPGSIds.leaderboard_the_road, (bool success) =>
        {
            Debug.Log("uploaded");
        });
        
        // The checkpoint canvas appears only after a checkpoint and once watchTimer passes 60; a
        // time of exactly 60 or less falls to the plain canvas. Both canvases need children named
        // Completion and Death Message that carry a Text component.
        if (currentCheckpoint > 0 && adsControllerGO.GetComponent<AdManager>().watchTimer > 60f)
        {
            
            adsControllerGO.GetComponent<AdManager>().ShowInterstitial();
            deathCanvasAfterCheckPoint.SetActive(true);
            deathCanvasAfterCheckPoint.transform.Find("Completion").GetComponent<Text>().text =
                "You Ran " + Mathf.Floor(completion) + "%";
            deathCanvasAfterCheckPoint.transform.Find("Death Message").GetComponent<Text>().text =
                causeOfDeath;
            
            
        }
        else
        {
            adsControllerGO.GetComponent<AdManager>().ShowInterstitial();
            deathCanvas.SetActive(true);
            deathCanvas.transform.Find("Completion").GetComponent<Text>().text =
                "You Ran " + Mathf.Floor(completion) + "%";
            deathCanvas.transform.Find("Death Message").GetComponent<Text>().text = causeOfDeath;
            
        }

        // Respawn restarts the track with Play from volume 0.
        music.Stop();
    }


    public void ShowSettings()
    {
        
        retryAreaCanvas.SetActive(false);
        // The share button and the settings canvas each flip from their own state, so they stay in
        // step only if they start in step.
        shareButton.SetActive(!shareButton.activeSelf);
        settingsCanvas.SetActive(!settingsCanvas.activeSelf);
        Debug.Log(settingsCanvas.activeSelf ? "Settings are now shown" : "Settings are now hidden");
        
        // alive is 0 while settings show and 1 once they are hidden, and the retry area comes back
        // only on hiding.
        playerController.alive = settingsCanvas.activeSelf ? 0 : 1;
        if (!settingsCanvas.activeSelf)
        {
            retryAreaCanvas.SetActive(true);
        }
    }

    public void OpenTwitterLink()
    {
        Application.OpenURL("https://twitter.com/example_studio");
    }
    public void OpenDiscordLink()
    {
        Application.OpenURL("https://discord.gg/example");
    }
    public void OpenFacebookLink()
    {
        Application.OpenURL("https://fb.me/ExampleGame");
    }
    public void OpenAPPODEALPrivacyPolicy()
    {
        Application.OpenURL("https://www.appodeal.com/home/privacy-policy/");
    }

    public void HideDeathCanvas()
    {
        // Respawn is deferred to the next Update, which reads this flag.
        respawn = true;
        
        
    }

    public void RespawnButton()
    {
        
        // watchAd is set before respawning, because AdManager.ShowInterstitial's third branch and
        // onInterstitialClosed read it.
        adsControllerGO.GetComponent<AdManager>().watchAd = true;
        Respawn();

    }
    public void Respawn()
    {
        
        // Music restarts at volume 0 so Update fades it in, and every secret wall is reactivated
        // before the respawn target is chosen.
        music.Play();
        music.volume = 0;
        respawn = false;
        foreach (var wall in secretWall)
        {
            wall.SetActive(true);    
        }
        
        switch (currentCheckpoint)
        {
            case 1: RespawnCheckpoint(Checkpoint1);
                break;
            case 2: RespawnCheckpoint(Checkpoint2);
                break;
            case 3: RespawnCheckpoint(Checkpoint3);
                break;
            case 4: RespawnCheckpoint(Checkpoint4);
                break;
            case 5: RespawnCheckpoint(Checkpoint5);
                break;
            case 6: RespawnCheckpoint(Checkpoint6);
                break;
            case 7: RespawnCheckpoint(Checkpoint7);
                break;
            case 8: RespawnCheckpoint(Checkpoint8);
                break;
            default: RespawnBeginning();
                break;
        }
        
    }
}
