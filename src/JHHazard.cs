using UnityEngine;

/// <summary>
/// No behaviour yet; both methods are empty.
/// </summary>
public class JHHazard : MonoBehaviour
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
