/*
 * Any collider entering the trigger records value as the parent LevelController's checkpoint and
 * sets AdManager.checkPoint on the object named AdsController. It then shows the passed canvas for
 * one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointScript : MonoBehaviour
{
    public int value;
    public GameObject checkpointPassedCanvas;
    public GameObject adsController;

    void Start()
    {
        adsController = GameObject.Find("AdsController");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        
        transform.GetComponentInParent<LevelController>().currentCheckpoint = value;
        adsController.GetComponent<AdManager>().checkPoint = true;
        checkpointPassedCanvas.SetActive(true);
        StartCoroutine(HideCheckpointCanvas(1));
    }

    IEnumerator HideCheckpointCanvas(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        checkpointPassedCanvas.SetActive(false);
    }
}
