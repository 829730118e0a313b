/*
 * Turns the player's height above the ground into points while a run is active, tracking from the
 * game manager's playing event until its death event. Each frame it shows the current height and
 * keeps the best height of the current climb; when that beats the stored record for the current
 * mode, normal or hard, it updates the record display, flags the score for a leaderboard upload
 * and checks height achievements. Records are settable properties so saved values can be put back
 * and shown with UpdatePointsAfterLoad.
 */
using UnityEngine;

public class JHPointsManager : MonoBehaviour
{
    [SerializeField] private Transform ground;

    private Transform player_t;

    private float current_points;
    public float CurrentPoints { get { return current_points; } }
    /// <summary>
    /// Best rounded height reached since the player last stood at or below the ground level.
    /// </summary>
    [SerializeField] private float points;
    public float Points { get { return points; } }
    private float record_points;
    public float RecordPoints { get { return record_points; } set { record_points = value; } }
    private float hc_record_points;
    public float HcRecordPoints { get { return hc_record_points; } set { hc_record_points = value; } }

    private bool track;
    private int times_dead;

    public int TimesDead
    {
        get { return times_dead; }
    }

    private float last_height_bought;
    public float LastHeightBought { get { return last_height_bought; } set { last_height_bought = value; } }

    private float height_cost;
    public float HeightCost { get { return height_cost; } set { height_cost = value; } }

    private float last_jump_height;
    public float LastJumpHeight { get { return last_jump_height; } }

    private bool app_rated;
    public bool AppRated { get { return app_rated; } set { app_rated = value; } }

    private bool can_rate_app;
    public bool CanRateApp { get { return can_rate_app; } set { can_rate_app = value; } }

    private JHUICanvasManager canvas_manager;
    private JHGameManager game_manager;

    private float last_rate_app_check;
    private float last_rate_app_check_hc;

    private void Awake()
    {
        Singleton.Instance.PointsManager = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        game_manager = Singleton.Instance.GameManager;

        // These listeners tie tracking to the run: OnPlaying turns it on and OnDead turns it off.
        game_manager.OnPlaying.AddListener(StartTracking);
        game_manager.OnDead.AddListener(StopTracking);

        canvas_manager = Singleton.Instance.CanvasManager;
    }

    // Update is called once per frame
    void Update()
    {
        if (!track) return;

        // si el player encara no existeix, l'agafam de la instancia global.
        if (player_t == null && Singleton.Instance.Player != null) player_t = Singleton.Instance.Player.transform;

        if (player_t != null)
            GetPoints();
    }

    public void UpdateDeathCount()
    {
        times_dead++;
    }

    private void GetPoints()
    {
        if (player_t.position.y <= ground.transform.position.y)
        {
            // At or below ground the run's best height and the current points are reset.
            points = 0;
            current_points = 0;
            canvas_manager.SetPoints(current_points);
            return;
        }

        // Height above the ground rounded to a whole number: player y 12.6 over ground y 2 gives
        // 10.6, rounded to 11. Mathf.Round sends halves to the even number, so 10.5 gives 10.
        float raw_points = player_t.position.y - ground.transform.position.y;
        raw_points = Mathf.Round(raw_points);

        current_points = raw_points;
        canvas_manager.SetPoints(current_points);

        // A new best height plays the rise sound: with points at 9 and the player now at 11,
        // points becomes 11, and if the normal record was 10 it also becomes 11 and an upload is
        // flagged. Falling below the best without reaching the ground resets the rise sound
        // instead.
        if (points < raw_points)
        {
            points = raw_points;

            Singleton.Instance.AudioManager.PlayRiseAudioSound();

            // Normal and hard mode keep separate records and upload flags, but both feed the same
            // achievement check.
            if (!game_manager.Hardmode)
            {
                if (points > record_points)
                {
                    record_points = points;
                    canvas_manager.SetRecordPoints(record_points);

                    Singleton.Instance.PlayServices.HasToUploadNewScoreToLeaderboard = true;
                    Singleton.Instance.PlayServices.CheckHeightAchievement();
                }
            }
            else
            {
                if (points > hc_record_points)
                {
                    hc_record_points = points;
                    canvas_manager.SetRecordPoints(hc_record_points);

                    Singleton.Instance.PlayServices.HasToUploadNewHCScoreToLeaderboard = true;
                    Singleton.Instance.PlayServices.CheckHeightAchievement();
                }

            }
        }
        else if(raw_points < points) Singleton.Instance.AudioManager.ResetRiseAudioSound();
    }

    /// <summary>
    /// Only the normal-mode record is pushed to the display here.
    /// </summary>
    public void UpdatePointsAfterLoad()
    {
        canvas_manager.SetRecordPoints(record_points);
    }

    private void StartTracking()
    {
        track = true;
    }

    private void StopTracking()
    {
        track = false;
    }

    /// <summary>
    /// Called by the touch control at launch, storing the height the jump started from.
    /// </summary>
    public void SetLastJumpHeight()
    {
        last_jump_height = current_points;
    }
}
