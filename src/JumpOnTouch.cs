/*
 * Any trigger entry sets the player's vertical velocity to jumpForce and keeps its horizontal
 * speed. It also sets gravityScale, which stays changed afterwards.
 */
using UnityEngine;

public class JumpOnTouch : MonoBehaviour
{
    public GameObject player;
    Rigidbody2D rb;
    public int jumpForce;
    public float gravity;
    // Start is called before the first frame update
    void Start()
    {
        rb = player.GetComponent<Rigidbody2D>();    
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
         rb.velocity = new Vector2(rb.velocity.x,jumpForce);
         
         rb.gravityScale = gravity;
         
    }
}
