/*
 * Base platform that tracks whether the current player is touching it and gives subclasses the
 * PlatformLogicEnter and PlatformLogicExit hooks. The collision handlers compare against the
 * player taken from the singleton on OnPlaying.
 */
using UnityEngine;
using UnityEngine.Events;

public class JHPlatformBasic : MonoBehaviour
{
    [SerializeField] protected bool breaks_player = true;

    protected Collider2D my_collider;
    protected JHPlayer player;
    /// <summary>
    /// Set and cleared only through the hooks, so overrides must call base to keep it right; the
    /// cloud platform's sink loop reads it.
    /// </summary>
    protected bool player_touching_platform;

    public bool BreaksPlayer { get { return breaks_player; } }

    // Start is called before the first frame update
    public virtual void Start()
    {
        my_collider = GetComponent<Collider2D>();
        Singleton.Instance.GameManager.OnPlaying.AddListener(SetPlayer);
        Singleton.Instance.GameManager.OnDead.AddListener(StopLogic);
    }

    public virtual void StopLogic()
    {
        // Removes this handler from the player's jump event on death.
        if (player != null)
            player.OnJumpEvent.RemoveListener(StopLogic);
    }

    public virtual void SetPlayer()
    {
        player = Singleton.Instance.Player;
    }

    public virtual void OnCollisionEnter2D(Collision2D _collision)
    {
        if (_collision.gameObject.CompareTag("player") && _collision.gameObject == player.gameObject)
        {
            PlatformLogicEnter();
        }
    }

    public void OnCollisionExit2D(Collision2D _collision)
    {
        if (_collision.gameObject.CompareTag("player") && _collision.gameObject == player.gameObject)
        {
            PlatformLogicExit();
        }
    }

    public virtual void PlatformLogicEnter()
    {
        player_touching_platform = true;
    }

    public virtual void PlatformLogicExit()
    {
        player_touching_platform = false;
    }
}
