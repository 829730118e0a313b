using UnityEngine;

/// <summary>
/// Only a marker component. It has no behaviour.
/// </summary>
public class JHCheckPoint : MonoBehaviour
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
