using UnityEngine;

/// <summary>
/// A checkpoint the level can respawn at, and the music time to jump back to there.
/// </summary>
[System.Serializable]
public class CheckpointData
{
    public GameObject checkpoint;
    public float timeMusic;
}
