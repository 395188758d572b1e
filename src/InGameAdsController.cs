using UnityEngine;

/// <summary>
/// Sits beside AdManager on the AdsController object, which lives for the whole run: the copy in a
/// reloaded level removes itself, so AdManager starts once a launch.
/// </summary>
public class InGameAdsController : MonoBehaviour
{
    public static InGameAdsController Instance;
    /// <summary>
    /// Set when an ad grants a revive; LevelController respawns the player and clears it.
    /// </summary>
    public bool Revive;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowInterstitial()
    {
        GetComponent<AdManager>().ShowInterstitial();
    }
}
