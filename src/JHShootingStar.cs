/*
 * Moves a particle-system star in one of two ways: along a straight line that snaps back to its
 * start every return_after_time seconds, or in a circle around start_pos + dir. Motion begins
 * after delay seconds, when the direction is set and the particles restart, and it pauses and
 * resumes with the game manager's UI events. The resume listener is added on each pause and
 * removes itself when it runs, so each UI cycle resumes the star once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JHShootingStar : MonoBehaviour
{
    [SerializeField] private bool rotate;
    [SerializeField] private Vector2 dir;
    [SerializeField] private float speed;
    /// <summary>
    /// Seconds of straight travel before the star returns to start_pos; ignored when rotating.
    /// </summary>
    [SerializeField] private float return_after_time = 3;
    #region Points Logic
    /// <summary>
    /// Captured in Start, so it is zero in the editor before play, which OnDrawGizmosSelected
    /// checks for.
    /// </summary>
    private Vector2 start_pos;
    private float time_passed;
    #endregion
    #region random
    [SerializeField] private bool randomize_x_point;
    [SerializeField] private Vector2 x_random_range;
    [SerializeField] private bool randomize_y_point;
    [SerializeField] private Vector2 y_random_range;
    [SerializeField] private float delay;

    private bool can_move;
    /// <summary>
    /// Direction used for straight motion; it stays zero until DelayRoutine copies dir into it.
    /// </summary>
    private Vector2 final_dir;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        start_pos = transform.position;

        Singleton.Instance.GameManager.OnUIActive.AddListener(StopMoving);

        StartCoroutine(DelayRoutine());
    }

    // stop movement when the ui appears
    void StopMoving()
    {
        can_move = false;
        GetComponent<ParticleSystem>().Pause();

        Singleton.Instance.GameManager.OnUIDisable.AddListener(ResumeMoving);
    }

    // resume movement when the ui desappears
    void ResumeMoving()
    {
        can_move = true;
        GetComponent<ParticleSystem>().Play();

        Singleton.Instance.GameManager.OnUIDisable.RemoveListener(ResumeMoving);
    }

    // Update is called once per frame
    void Update()
    {
        if (!can_move) return;

        if (!rotate)
        {
            // In straight mode the timer restarts the trip: position goes back to the start and
            // each enabled axis gets a fresh random offset from dir, so offsets never build up.
            // For dir (1, -1) and an x range of (-0.5, 0.5), x lands between 0.5 and 1.5.
            if (time_passed >= return_after_time)
            {
                time_passed = 0;
                transform.position = start_pos;

                // randomize the shooting star
                if (randomize_x_point)
                    final_dir.x = dir.x + UnityEngine.Random.Range(x_random_range.x, x_random_range.y);

                if (randomize_y_point)
                    final_dir.y = dir.y + UnityEngine.Random.Range(y_random_range.x, y_random_range.y);

                // Simulate with restart set clears the previous trip's particles before playing
                // again.
                GetComponent<ParticleSystem>().Simulate(0f, true, true);
                GetComponent<ParticleSystem>().Play();
            }
            else
            {
                time_passed += Time.deltaTime;
            }
        }

        MoveGo();
    }

    /// <summary>
    /// The asteroid moves
    /// </summary>
    private void MoveGo()
    {
        // Straight mode moves final_dir times speed units per second; rotating mode turns speed
        // degrees per second about the z axis around start_pos + dir, at a radius equal to dir's
        // length since the star starts at start_pos.
        if (!rotate)
            transform.position += (Vector3)(final_dir * speed * Time.deltaTime);
        else
            transform.RotateAround(start_pos + dir, new Vector3(0, 0, 1), speed * Time.deltaTime);
    }

    IEnumerator DelayRoutine()
    {
        // Until this wait ends can_move is false, so Update does nothing.
        yield return new WaitForSeconds(delay);

        final_dir = dir;
        can_move = true;

        GetComponent<ParticleSystem>().Simulate(0f, true, true);
        GetComponent<ParticleSystem>().Play();
    }

    private void OnDrawGizmosSelected()
    {
        // Draws the orbit circle, or the straight path of return_after_time times speed times dir,
        // falling back to the transform position while start_pos is still zero.
        if (rotate)
        {
            Gizmos.color = Color.yellow;
            if (start_pos != Vector2.zero)
            {
                Gizmos.DrawLine(start_pos, start_pos + dir);
                Gizmos.DrawWireSphere(start_pos + dir, dir.magnitude);
            }
            else
            {
                Gizmos.DrawLine(transform.position, (Vector2)transform.position + dir);
                Gizmos.DrawWireSphere((Vector2)transform.position + dir, dir.magnitude);
            }
        }
        else
        {
            if (start_pos != Vector2.zero)
            {
                Gizmos.DrawLine(start_pos, start_pos + dir * (return_after_time * speed));
            }
            else
            {
                Gizmos.DrawLine(transform.position, (Vector2)transform.position + dir * (return_after_time * speed));
            }
        }
    }
}
