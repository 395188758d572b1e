/*
 * Moves the camera by the player's horizontal movement each frame and eases its height toward the
 * player's groundHeight. Start also fixes a 1280x720 fullscreen resolution at 60 fps.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    public PlayerController playerController;

    private Vector3 lastPlayerPosition;
    public float timeLagForCameraToFollow = 0.1f;
    
    float targetCameraHeight;
    public float verticalSnapSpeed;
    // Start is called before the first frame update
    void Start()
    {
        lastPlayerPosition = player.transform.position;
        playerController = player.GetComponent<PlayerController>();
        Screen.SetResolution(1280, 720, true);
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        
        Vector3 temp = transform.position;
        targetCameraHeight = playerController.groundHeight;
        // Closes a share of the gap each frame: with verticalSnapSpeed 6 at 60 fps, t is 0.1, so
        // the camera covers 10% of the remaining distance.
        temp.y = Mathf.Lerp(transform.position.y, targetCameraHeight, Time.deltaTime * verticalSnapSpeed);
        temp.x += player.transform.position.x - lastPlayerPosition.x;
        lastPlayerPosition = player.transform.position;
        transform.position = temp;
    }
}
