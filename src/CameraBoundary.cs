using UnityEngine;

/// <summary>
/// Has no behaviour; the component only tags an object in the scene.
/// </summary>
public class CameraBoundary : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
