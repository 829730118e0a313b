/*
 * Cloud platform that starts sinking and fading once the player has stood on it for
 * time_to_start_sink seconds, climbs back after the player has been off it for over a second, and
 * drops the player through after sinking y_fall_dist. Coroutines chain these states: a wait
 * routine calls StartToSink, the sink routine runs until the platform is back at its start height,
 * and after a fall a one-second wait re-enables the collider. A landing with relative speed above
 * 40 skips sinking and drops the player at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.U2D;

public class JHCloudPlatform : JHPlatformBasic
{
    /// <summary>
    /// Holds whichever delay is pending: the wait before sinking, or the one-second wait before the
    /// collider returns after a fall.
    /// </summary>
    private IEnumerator my_wait_to_sink_routine;
    private IEnumerator my_sink_routine;

    /// <summary>
    /// True from the start of a sink until a fall or reset; while set, new contacts don't restart
    /// the delay and leaving doesn't cancel it.
    /// </summary>
    [SerializeField] private bool sinking;
    [SerializeField] private float time_to_start_sink = 1.0f;
    [SerializeField] private float y_fall_dist = 1.0f;
    [SerializeField] private float move_speed = 0.1f;
    private Vector3 initial_pos;
    private Color initial_color;
    private SpriteShapeRenderer my_sprite_renderer;
    private Vector3 down;
    /// <summary>
    /// Configured sink speed; ResetPlatformInstant switches move_speed to 4 for the climb back, and
    /// StartToSink restores this value.
    /// </summary>
    private float orig_move_speed;
    [SerializeField] private ParticleSystem cloud_particles;

    void Awake()
    {
        my_sprite_renderer = GetComponent<SpriteShapeRenderer>();
        down = Vector3.down;
    }


    public override void Start()
    {
        base.Start();
        initial_pos = transform.position;
        initial_color = my_sprite_renderer.material.color;
        orig_move_speed = move_speed;
    }

    public override void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.CompareTag("player") && _collision.gameObject == player.gameObject)
        {
            // A hard landing bypasses the base handling, so player_touching_platform is not set
            // and no sink delay starts.
            if (_collision.relativeVelocity.magnitude > 40.0f)
            {
                Debug.Log(_collision.relativeVelocity.magnitude);
                PlayerFall();
                Instantiate(cloud_particles, player.MyRigidbody.position, Quaternion.identity);
                return;
            }
        }
        base.OnCollisionEnter2D(_collision);
    }

    public override void PlatformLogicEnter()
    {
        base.PlatformLogicEnter();
        if (sinking)
            return;
        my_wait_to_sink_routine = MyWaitRoutine(StartToSink, time_to_start_sink);
        StartCoroutine(my_wait_to_sink_routine);
    }

    public override void PlatformLogicExit()
    {
        base.PlatformLogicExit();
        if (!sinking)
        {
            if (my_wait_to_sink_routine != null)
                StopCoroutine(my_wait_to_sink_routine);
        }
    }

    private void StartToSink()
    {
        sinking = true;
        move_speed = orig_move_speed;
        // A routine left from an earlier fall that is still rising stops, so only one moves the
        // platform.
        if (my_sink_routine != null)
            StopCoroutine(my_sink_routine);
        my_sink_routine = MySinkRoutine();
        StartCoroutine(my_sink_routine);
        // Lets a player death mid-sink restore the collider and state; ResetPlatformInstant
        // removes this listener again.
        Singleton.Instance.GameManager.OnDead.AddListener(ResetPlatformInstant);
    }

    private void PlayerFall()
    {
        sinking = false;
        my_collider.enabled = false;
        my_wait_to_sink_routine = MyWaitRoutine(ResetPlatformInstant, 1.0f);
        StartCoroutine(my_wait_to_sink_routine);
    }

    private void ResetPlatformInstant()
    {
        my_collider.enabled = true;
        move_speed = 4.0f;
        sinking = false;
        Singleton.Instance.GameManager.OnDead.RemoveListener(ResetPlatformInstant);
    }

    private void RisePlatform()
    {
    }

    IEnumerator MyWaitRoutine(UnityAction _callback, float _t)
    {
        yield return new WaitForSeconds(_t);
        _callback.Invoke();
    }

    IEnumerator MySinkRoutine()
    {
        Vector3 up = new Vector3(0, 1, 0);
        Vector3 down = new Vector3(0, -1, 0);
        Vector3 final_pos = initial_pos;
        // final_pos lies y_fall_dist below initial_pos, whatever the sign it is given with.
        final_pos.y -= Mathf.Abs(y_fall_dist);
        Color final_color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
        Color new_color = final_color;

        float time_not_touching_platform = 0.0f;
        float t = 1.0f;

        while (true)
        {
            if (player_touching_platform)
            {
                time_not_touching_platform = 0.0f;
                transform.Translate(down * move_speed * Time.fixedDeltaTime);
                // t is the remaining fraction of the fall: with initial y 5, y_fall_dist 1 and
                // current y 4.5, t = 1 - 0.5/1 = 0.5 and alpha = 0.6*0.5 + 0.4 = 0.7, so alpha
                // runs from 1 at the top to 0.4 at the bottom.
                t = 1.0f - ((initial_pos.y - transform.position.y) / Mathf.Abs(y_fall_dist));
                new_color.a = 0.6f * t + 0.4f;
                my_sprite_renderer.material.color = new_color;
                yield return new WaitForFixedUpdate();
                // At the bottom the platform snaps to final_pos with alpha 0.2 and drops the
                // player; the loop keeps running and later brings it back up.
                if (transform.position.y <= final_pos.y)
                {
                    my_sprite_renderer.material.color = final_color;
                    transform.position = final_pos;
                    PlayerFall();
                }
            }
            else
            {
                time_not_touching_platform += Time.fixedDeltaTime;
                // The platform climbs only after more than a second off it; any contact resets
                // this counter to zero.
                if (time_not_touching_platform > 1.0f)
                {
                    transform.Translate(up * move_speed * Time.fixedDeltaTime);
                    t = 1.0f - ((initial_pos.y - transform.position.y) / Mathf.Abs(y_fall_dist));
                    new_color.a = 0.6f * t + 0.4f;
                    my_sprite_renderer.material.color = new_color;
                    yield return new WaitForFixedUpdate();
                    if (transform.position.y >= initial_pos.y)
                    {
                        // Back at the start height, state resets and the routine ends, so the next
                        // contact starts a fresh cycle.
                        ResetPlatformInstant();
                        break;
                    }
                }
                // Rising iterations wait here as well, so the climb moves once every two physics
                // steps.
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
