using UnityEngine;

/// <summary>
/// Gives layer 9 bodies an upward speed when they land while falling.
/// </summary>
public class Bounce : MonoBehaviour
{
    public float bouncePower;
    
    //On the borders of the bridge you wont have vertical velocity
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == 9)
        {
            Rigidbody2D rb = other.gameObject.GetComponent<Rigidbody2D>();
            // The -0.1 threshold skips bodies moving sideways or upward, such as those crossing
            // the edge of the bridge.
            if(rb.velocity.y <= -0.1f)
            {
                Debug.Log("bouncing");
                rb.velocity = new Vector2(rb.velocity.x, bouncePower);
            }
        }
        
    }
}
