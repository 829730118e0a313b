/*
 * Tutorial trigger for the checkpoint power button, hidden in hard mode. On each OnPlaying it
 * either removes itself, when the player is already above it, or re-arms; while armed, a player
 * resting inside the trigger shows the tutorial UI, and OnCPTutoUsed then destroys it.
 */
using UnityEngine;
using UnityEngine.Events;

public class JHInitialTutorialController : MonoBehaviour
{
    private JHPlayer player;
    private JHGameManager game_manager;
    private JHUICanvasManager canvas_manager;
    private JHPointsManager points_manager;

    private bool active_trigger = false;

    // Start is called before the first frame update
    void Start()
    {
        points_manager = Singleton.Instance.PointsManager;
        canvas_manager = Singleton.Instance.CanvasManager;
        game_manager = Singleton.Instance.GameManager;
        // Added in this order so SetPlayer assigns player before CheckIfNeedToDestroy reads its
        // position.
        game_manager.OnPlaying.AddListener(SetPlayer);
        game_manager.OnPlaying.AddListener(CheckIfNeedToDestroy);
    }

    void SetPlayer()
    {
        player = Singleton.Instance.Player;
        if (Singleton.Instance.GameManager.Hardmode)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    void CheckIfNeedToDestroy()
    {
        if (Singleton.Instance.GameManager.Hardmode)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }
        // A player starting above the trigger has passed this point, so the tutorial is closed and
        // its listeners dropped before the object is destroyed.
        if (player.transform.position.y > transform.position.y)
        {
            canvas_manager.CPTutorialActive = false;
            canvas_manager.ShowPowerButtonUI();
            game_manager.OnPlaying.RemoveListener(SetPlayer);
            game_manager.OnPlaying.RemoveListener(CheckIfNeedToDestroy);
            Destroy(this.gameObject);
        }
        else
        {
            // Re-arms the trigger and drops any listener from an earlier showing, so the tutorial
            // can appear again in this run.
            active_trigger = false;
            game_manager.OnCPTutoUsed.RemoveListener(DestroyTutorialTrigger);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collision.CompareTag("player"))
            return;

        if (player != null)
        {
            if (!active_trigger && game_manager.CheckPointUsable)
            {
                // Shows only once the player has come to rest, at speed 0.01 or less, and
                // active_trigger keeps it from repeating on each physics step.
                if (player.MyRigidbody.velocity.magnitude <= 0.01f)
                {
                    active_trigger = true;
                    canvas_manager.ShowPowerButtonUIForTutorial();
                    canvas_manager.ShowAvailableFreeCPUI();
                    game_manager.OnCPTutoUsed.AddListener(DestroyTutorialTrigger);
                }
            }
        }
    }

    void DestroyTutorialTrigger()
    {
        canvas_manager.CPTutorialActive = false;
        game_manager.OnPlaying.RemoveListener(SetPlayer);
        game_manager.OnPlaying.RemoveListener(CheckIfNeedToDestroy);
        Destroy(this.gameObject);
    }
}
