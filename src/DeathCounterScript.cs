/*
 * Writes the player's attempt number to a TextMesh every frame. It unlocks a Play Games
 * achievement when the count equals 10, 50, 100, 250 or 500.
 */
using GooglePlayGames;
using UnityEngine;

public class DeathCounterScript : MonoBehaviour
{
    public TextMesh deathCounter;
    public PlayerController player;
    public Font customFont;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        // Find returns an active object named DeathCounter; only when that object is this one is
        // it destroyed after two seconds.
        if (gameObject == GameObject.Find("DeathCounter"))
            Destroy(gameObject, 2f);
        deathCounter.font = customFont;
    }

    // Update is called once per frame
    void Update()
    {
        deathCounter.text = "Attempt " + player.deathCounter;
        
        // These checks run every frame, so a report repeats on each frame the count stays at a
        // threshold; 100.0 marks the achievement complete.
        if (player.deathCounter == 10)
        {
            Social.ReportProgress(GPGSIds.achievement_10_deaths, 100.0f, (bool success) => { });
        }
        if (player.deathCounter == 50)
        {
            Social.ReportProgress(GPGSIds.achievement_50_deaths, 100.0f, (bool success) => { });
        }
        if (player.deathCounter == 100)
        {
            Social.ReportProgress(GPGSIds.achievement_100_deaths, 100.0f, (bool success) => { });
        }
        if (player.deathCounter == 250)
        {
            Social.ReportProgress(GPGSIds.achievement_250_deaths, 100.0f, (bool success) => { });
        }
        if (player.deathCounter == 500)
        {
            Social.ReportProgress(GPGSIds.achievement_500_deaths, 100.0f, (bool success) => { });
        }
    }
}
