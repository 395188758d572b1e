/*
 * Any trigger entry parents this object to the player at offset and turns it another 7 degrees
 * clockwise each time.
 */
using UnityEngine;

public class BecomeChild : MonoBehaviour
{
    public GameObject player;
    public Vector2 offset;

    public Quaternion rotationOffset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        transform.parent = player.transform;
        transform.localPosition = offset;
        transform.Rotate(new Vector3(0,0,-7));
    }
}
