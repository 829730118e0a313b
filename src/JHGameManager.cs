using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Game state machine. Raises one event per state and makes a new piece at the spawn point when
/// the game starts and after each death.
/// </summary>
public class JHGameManager : MonoBehaviour
{
    public enum GAMESTATE { MENU, PLAYING, DEAD, UI, EDITOR }

    //eventos
    public UnityEvent OnMenu = new UnityEvent();
    public UnityEvent OnPlaying = new UnityEvent();
    public UnityEvent OnDead = new UnityEvent();
    public UnityEvent OnUIActive = new UnityEvent();
    public UnityEvent OnUIDisable = new UnityEvent();
    public UnityEvent OnEditorMode = new UnityEvent();
    public UnityEvent OnCPTutoUsed = new UnityEvent();

    private GAMESTATE current_state = GAMESTATE.MENU;
    private GAMESTATE previous_state = GAMESTATE.MENU;
    public GAMESTATE CurrentState { get { return current_state; } }

    [SerializeField] private GameObject player_prefab;
    [SerializeField] private Transform player_spawn_pos; public Transform PlayerSpawnPos { get { return player_spawn_pos; } }
    [SerializeField] private JHUIPowerButton checkpoint_power_button;
    [SerializeField] private EventSystem event_system; public EventSystem EventSystem { get { return event_system; } }
    [SerializeField] private float respawn_delay = 1;

    //hard mode no tiene checkpoints: siempre sale del primer spawn
    private Vector3 first_spawn_pos;

    private bool hardmode;
    public bool Hardmode
    {
        get { return hardmode; }
        set
        {
            hardmode = value;
            // A piece resting in the menu goes to the spawn of the chosen mode.
            if (current_state == GAMESTATE.MENU && Singleton.Instance.Player != null)
                Singleton.Instance.Player.transform.position = GetSpawnPosition();
        }
    }

    public bool CheckPointUsable { get { return Singleton.Instance.Player != null && Singleton.Instance.Player.CanPlaceCheckpoint; } }

    private void Awake()
    {
        Singleton.Instance.GameManager = this;
        first_spawn_pos = player_spawn_pos.position;
    }

    private void Start()
    {
        StartCoroutine(FirstSpawn());
    }

    private IEnumerator FirstSpawn()
    {
        // Waits one frame so the save manager has loaded the spawn position.
        yield return null;
        SpawnPlayer();
    }

    private Vector3 GetSpawnPosition()
    {
        return hardmode ? first_spawn_pos : player_spawn_pos.position;
    }

    private void SpawnPlayer()
    {
        Instantiate(player_prefab, GetSpawnPosition(), Quaternion.identity);
    }

    public void ChangeState(GAMESTATE _state)
    {
        previous_state = current_state;
        current_state = _state;

        switch (_state)
        {
            case GAMESTATE.MENU: OnMenu.Invoke(); break;
            case GAMESTATE.PLAYING: OnPlaying.Invoke(); break;
            case GAMESTATE.DEAD: OnDead.Invoke(); break;
            case GAMESTATE.UI: OnUIActive.Invoke(); break;
            case GAMESTATE.EDITOR: OnEditorMode.Invoke(); break;
        }
    }

    public void ReturnToPreviousState()
    {
        ChangeState(previous_state);
    }

    //boton de play
    public void StartGame()
    {
        if (Singleton.Instance.AdManager.ShowingInterstitialAd)
            return;

        ChangeState(GAMESTATE.PLAYING);
    }

    public void MoveCheckPoint()
    {
        Vector3 pos = Singleton.Instance.Player.transform.position;
        player_spawn_pos.position = pos;
        checkpoint_power_button.UpdateLastHeightBought();
    }

    public void PlayerDead()
    {
        ChangeState(GAMESTATE.DEAD);
        Singleton.Instance.PointsManager.UpdateDeathCount();
        Singleton.Instance.PlayServices.UpdateNormalScore((long)Singleton.Instance.PointsManager.RecordPoints);
        Singleton.Instance.PlayServices.UpdateHCScore((long)Singleton.Instance.PointsManager.HcRecordPoints);
        Singleton.Instance.AdManager.CheckIfShowInterstitialAd();

        StartCoroutine(Respawn());
    }

    private IEnumerator Respawn()
    {
        yield return new WaitForSeconds(respawn_delay);
        SpawnPlayer();
        // Under an open panel the menu is the state that closing it returns to.
        if (current_state == GAMESTATE.UI)
        {
            previous_state = GAMESTATE.MENU;
            yield break;
        }
        ChangeState(GAMESTATE.MENU);
    }
}
