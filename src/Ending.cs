using UnityEngine;

/// <summary>
/// The trigger handler is empty, so reaching the end has no effect.
/// </summary>
public class Ending : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
    }
}
