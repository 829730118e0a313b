/*
 * Spins each child part of a black hole, alternating direction, and kills the player once its
 * rigidbody comes within player_dist_to_center of this object. The player reference arrives
 * through the game manager's OnPlaying event, so no distance check runs before the first
 * OnPlaying.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class JHBlackhole : MonoBehaviour
{
    private List<Transform> bh_parts_array = new List<Transform>();
    private JHPlayer my_player;

    private Vector3 rotation_v = new Vector3(0.0f, 0.0f, 0.0f);

    [SerializeField] private float rotation_speed = 1.0f;
    private float rotation_dir = 1.0f;

    [SerializeField] private float player_dist_to_center;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            bh_parts_array.Add(transform.GetChild(i));
        }
        Singleton.Instance.GameManager.OnPlaying.AddListener(UpdatePlayer);
    }

    // Update is called once per frame
    void Update()
    {
        RotateParts();
        CheckPlayerDist();
    }

    private void RotateParts()
    {
        // The sign resets each frame and flips before every part, so children 0, 2, 4 turn by
        // -rotation_speed and children 1, 3, 5 by +rotation_speed degrees per second.
        rotation_dir = 1.0f;
        for (int i = 0; i < bh_parts_array.Count; i++)
        {
            rotation_dir *= -1;
            rotation_v.z = rotation_speed * rotation_dir * Time.deltaTime;
            bh_parts_array[i].Rotate(rotation_v);
        }
    }

    private void UpdatePlayer()
    {
        my_player = Singleton.Instance.Player;
    }

    private void CheckPlayerDist()
    {
        if (my_player != null)
        {
            // Distance is measured in the XY plane; on contact IsShowMoreSoonUI is set before Die
            // receives the player's current velocity.
            if (Vector2.Distance(my_player.MyRigidbody.position, transform.position) <= player_dist_to_center)
            {
                Singleton.Instance.CanvasManager.IsShowMoreSoonUI = true;
                my_player.Die(my_player.MyRigidbody.velocity);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.attachedRigidbody != null)
        {
            // Anything with a rigidbody entering the trigger stops being pulled by gravity; the
            // scale is not restored here.
            collision.attachedRigidbody.gravityScale = 0.0f;
        }
    }
}
