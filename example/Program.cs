/*
 * Plays a short run of the example level and logs the state after each step: a death whose retry
 * reloads the scene, a run past the first checkpoint, a death after it that the respawn button
 * revives, the settings screen opened and closed, and a last death retried. A retry rebuilds the
 * level, so level has to be read again from Level.current once the reload is done.
 */
using UnityEngine;
using UnityEngine.UI;

// Plays the example's level as a player would, doing the engine's part; prints what the scripts log
// and, after "==", the state that shows each result.
var level = Level.Launch();
Say($"attempt {level.playerController.deathCounter}, screen {Screen.width}x{Screen.height} at {Application.targetFrameRate} fps");
Level.Play(2f);
level.levelController.TriggerDeath("Hit a spike");
ShowCanvas(level.levelController.deathCanvas);
level.levelController.HideDeathCanvas();
// Gives the retry frames in which to take effect before the rebuilt level is read from current.
Level.Play(2f / 60f);
level = Level.current;
Say($"restarted from the beginning as attempt {level.playerController.deathCounter} at {level.player.transform.position}");

Level.Play(5f);
level.Touch(level.checkpoints[0].transform);
Say($"ran to {level.player.transform.position}, camera at {Camera.main.transform.position}, passed checkpoint {level.levelController.currentCheckpoint}");

level.levelController.TriggerDeath("Fell into the pit");
ShowCanvas(level.levelController.deathCanvasAfterCheckPoint);
level.levelController.RespawnButton();
Say($"revived at {level.player.transform.position} as attempt {level.playerController.deathCounter}, music at {level.music.time} s");

level.levelController.ShowSettings();
Level.Play(1f);
Say($"settings open: alive {level.playerController.alive}, at {level.player.transform.position}");
level.levelController.ShowSettings();
Level.Play(1f);
// The attempt counter on screen is the copy of the prefab, found here by its clone name.
Say($"settings closed: alive {level.playerController.alive}, at {level.player.transform.position}, {GameObject.Find("DeathCounter(Clone)").GetComponent<TextMesh>().text}");

level.levelController.TriggerDeath("Crushed");
ShowCanvas(level.levelController.deathCanvas);
level.levelController.HideDeathCanvas();
Host.Frame();
Say($"retry within 60 s of the ad: at {level.player.transform.position} as attempt {level.playerController.deathCounter}");

static void Say(string state) => Debug.Log("== " + state);

static void ShowCanvas(GameObject canvas) =>
    Say($"{canvas.name}: \"{canvas.transform.Find("Completion").GetComponent<Text>().text}\", \"{canvas.transform.Find("Death Message").GetComponent<Text>().text}\"");
