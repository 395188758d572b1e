using UnityEngine;

/// <summary>
/// Runs the player forward, remembers the ground it last stood on and counts the attempts.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float speed = 10f;
    /// <summary>
    /// 1 while running; LevelController sets 0 to pause the run behind the settings screen.
    /// </summary>
    public int alive = 1;
    public int deathCounter;
    public float groundHeight;
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        NextAttempt();
    }

    // Update is called once per frame
    void Update()
    {
        if (alive == 1)
        {
            transform.position += new Vector3(speed * Time.deltaTime, 0f, 0f);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        groundHeight = collision.transform.position.y;
    }

    public void Revive(Vector3 position)
    {
        transform.position = position;
        rb.velocity = new Vector2(0f, 0f);
        alive = 1;
        NextAttempt();
    }

    // "DeathCounter" holds the number of the next attempt, so a reloaded level goes on counting.
    void NextAttempt()
    {
        deathCounter = PlayerPrefs.GetInt("DeathCounter", 1);
        PlayerPrefs.SetInt("DeathCounter", deathCounter + 1);
    }
}
