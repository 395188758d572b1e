/*
 * Logs a message when a layer-9 collider enters; nothing else changes.
 */
using UnityEngine;

public class FallThroughPlatform : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == 9)
        {
            Debug.Log("Sike Sukka !");
        }
    }
}
