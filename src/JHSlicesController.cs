/*
 * Pool of sliced pieces: the child slices' local poses are stored once, and after the object is
 * released from its parent the pieces are put back into those poses, the object is deactivated and
 * returned to the pool parent.
 */
using UnityEngine;

public class JHSlicesController : MonoBehaviour
{
    private GameObject[] slices;
    private Vector3[] local_original_position;
    private Quaternion[] local_original_rotation;
    private Transform pool_parent;

    /// <summary>
    /// Must run before ResetSlices, which reads the arrays filled here.
    /// </summary>
    public void InitializeSlices(Transform _parent)
    {
        int num_slices = transform.childCount;
        slices = new GameObject[num_slices];
        local_original_position = new Vector3[num_slices];
        local_original_rotation = new Quaternion[num_slices];

        for (int i = 0; i < num_slices; i++)
        {
            Transform slice = transform.GetChild(i);
            slices[i] = slice.gameObject;
            local_original_position[i] = slice.localPosition;
            local_original_rotation[i] = slice.localRotation;
        }

        pool_parent = _parent;
    }

    public void ReleaseSlices(bool _instant = false)
    {
        transform.SetParent(null);
        if (_instant)
        {
            ResetSlices();
            return;
        }
        // A non-instant release leaves the pieces free for three seconds before resetting.
        Invoke("ResetSlices", 3.0f);
    }

    public void ResetSlices()
    {
        gameObject.SetActive(false);
        for (int i = 0; i < slices.Length; i++)
        {
            Transform slice = slices[i].transform;
            slice.localPosition = local_original_position[i];
            slice.localRotation = local_original_rotation[i];
            // Gravity scale goes back to 1 so each reused slice falls normally.
            slice.gameObject.GetComponent<Rigidbody2D>().gravityScale = 1.0f;
        }

        gameObject.transform.SetParent(pool_parent);
    }
}
