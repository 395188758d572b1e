/*
 * Makes a bridge collapse on trigger entry: the bridge collider turns off, and two pieces gain
 * colliders and gravity and fall. After three seconds, Reactivate puts the pieces back where Start
 * found them and restores the solid bridge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallOnTouch : MonoBehaviour
{
    public Rigidbody2D rb1;
    public Rigidbody2D rb2;
    public GameObject bridge;

    Vector2 originalPos1;
    Vector2 originalPos2;

    // Start is called before the first frame update
    void Start()
    {
        // These are stored as Vector2, so Reactivate restores the positions with z set to 0.
        originalPos1 = rb1.transform.position;
        originalPos2 = rb2.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Turn Bridge off
        bridge.GetComponent<BoxCollider2D>().enabled = false;
        rb1.GetComponent<BoxCollider2D>().enabled = true;
        rb2.GetComponent<BoxCollider2D>().enabled = true;
        rb1.gravityScale = 1f;
        rb2.gravityScale = 1f;
        // Each entry starts its own coroutine, so entries during a collapse schedule extra resets.
        StartCoroutine(ReactivateAfterDelay());
    }

    IEnumerator ReactivateAfterDelay()
    {
        yield return new WaitForSeconds(3);
        Reactivate();
    }

    

    public void Reactivate()
    {
        // Velocity must be zeroed because gravityScale 0 below only stops acceleration; any
        // leftover speed would keep the pieces drifting.
        rb1.velocity = new Vector2(0, 0);
        rb2.velocity = new Vector2(0, 0);
        rb1.angularVelocity = 0f;
        rb2.angularVelocity = 0f;
        rb1.transform.position = originalPos1;
        rb2.transform.position = originalPos2;
        rb1.transform.rotation = Quaternion.identity;
        rb2.transform.rotation = Quaternion.identity;
        
        bridge.GetComponent<BoxCollider2D>().enabled = true;
        rb1.GetComponent<BoxCollider2D>().enabled = false;
        rb2.GetComponent<BoxCollider2D>().enabled = false;
        rb1.gravityScale = 0f;
        rb2.gravityScale = 0f;
    }
}
