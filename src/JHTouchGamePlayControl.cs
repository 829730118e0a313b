/*
 * Slingshot-style launch control: a press sets an anchor, dragging aims from the drag point back
 * toward the anchor with the length clamped to magnitude_limit, and release pushes the player in
 * that direction. It works only between the game manager's playing event and a death, editor-mode
 * or UI event, and only while the player is grounded; otherwise it hides the aim visuals and
 * cancels any press. Touch and mouse input share the same three steps of press, hold and release,
 * and a debug parabola can preview the arc.
 */
using UnityEngine;

public class JHTouchGamePlayControl : MonoBehaviour
{
    [SerializeField] private LineRenderer aim_line_renderer;

    private bool is_pressing;
    private Vector3 initial_press_pos = Vector3.zero;
    private Vector3 end_press_pos = Vector3.zero;

    private Vector3 current_dir;
    public float force_amount = 1.0f;
    /// <summary>
    /// Length of the clamped drag, updated every holding frame.
    /// </summary>
    [SerializeField] private float current_magnitude;
    [SerializeField] private float magnitude_limit = 5.0f;

    private Vector3 aim_initial_pos = Vector3.zero;
    private Vector3 aim_end_pos = Vector3.zero;

    private bool activate_logic;
    private JHPlayer player;

    /// <summary>
    /// When true the mouse path is used even on touch devices.
    /// </summary>
    private bool is_pc_editor;
    
    [SerializeField] private LineRenderer line_parabola;
    [SerializeField] private GameObject arrow_head;
    [SerializeField] private GameObject end_arrow_head;
    [SerializeField] private int parabola_points = 10;
    [SerializeField] private float time_step = 0.1f;
    [SerializeField] private bool show_parabola_debug;

    /// <summary>
    /// Vertical shift applied only to the drawn line and arrows; the launch direction ignores it.
    /// </summary>
    [SerializeField] private float touch_offset;

    #region Properties

    public bool IsPressing
    {
        get { return is_pressing; }
    }

    #endregion

    void Awake()
    {
        Singleton.Instance.TouchControl = this;
    }

    void Start()
    {
        aim_line_renderer.enabled = false;
        aim_line_renderer.positionCount = 2;

        Singleton.Instance.GameManager.OnPlaying.AddListener(StartLogic);
        Singleton.Instance.GameManager.OnDead.AddListener(StopLogic);
        Singleton.Instance.GameManager.OnEditorMode.AddListener(StopLogic);
        Singleton.Instance.GameManager.OnUIActive.AddListener(StopLogic);
    }

    private void LateUpdate()
    {
        // Outside a run the aim visuals are hidden and any press dropped, so a drag begun before
        // death or a UI popup never launches.
        if (!activate_logic)
        {
            if (aim_line_renderer.enabled)
            {
                aim_line_renderer.enabled = false;
                arrow_head.SetActive(false);
                end_arrow_head.SetActive(false);
            }

            is_pressing = false;
            return;
        }

        // Aiming needs the player on the ground; leaving it cancels the press, which must start
        // again after landing.
        if (!player.IsGrounded)
        {
            if(aim_line_renderer.enabled)
            {
                aim_line_renderer.enabled = false;
                arrow_head.SetActive(false);
                end_arrow_head.SetActive(false);
            }

            is_pressing = false; return;
        }

        TouchControl();
    }

    private void ParabolaLogic(Vector3 _force, float _angle, float _sign)
    {
        if (line_parabola == null) return;

        // Assumes the launch speed is the drag length times force_amount; point i is the
        // projectile position at time i * time_step, mirrored by _sign for leftward shots. With 10
        // points and 0.1 s steps the preview covers the first 0.9 s.
        float power = _force.magnitude * force_amount;

        float x = 0;
        float y = 0;

        float t = 0;

        line_parabola.positionCount = parabola_points;
        for (int i = 0; i < parabola_points; i++)
        {
            t = i * time_step;

            x = power * Mathf.Cos(Mathf.Deg2Rad * _angle) * t * _sign;
            // Preview of the arc from the player under the current gravity, whose y is negative.
            y = power * Mathf.Sin(Mathf.Deg2Rad * _angle) * t + 0.5f * Physics2D.gravity.y * Mathf.Pow(t, 2);

            line_parabola.SetPosition(i, new Vector3(x + player.transform.position.x, y + player.transform.position.y, 0));
        }
    }

    public void ToggleParabolaDebug()
    {
        show_parabola_debug = !show_parabola_debug;
    }

    private void TouchControl()
    {
        // ANDROID BUILD
        if (Input.touchSupported && !is_pc_editor)
        {
            // Only the first touch is read; HoldingLogic runs before the end and begin checks, so
            // the frame a touch begins only sets the anchor and dragging starts the next frame.
            if (Input.touchCount == 0) return;

            Touch current_touch = Input.GetTouch(0);

            if (Input.touchCount > 0)
            {
                if (is_pressing)
                    HoldingLogic();

                // RELEASE CONTROL
                if (current_touch.phase == TouchPhase.Ended)
                    ReleaseClickLogic();

                if (current_touch.phase == TouchPhase.Began)
                    FirstClickLogic();

            }
        }
        // PC EDITOR
        else
        {
            // first click
            if (Input.GetMouseButton(0))
                FirstClickLogic();

            // release click
            if (is_pressing && !Input.GetMouseButton(0))
                ReleaseClickLogic();

            // With the mouse, FirstClickLogic is called every held frame but acts only on the
            // first; this update runs after the release check, so the release frame does no
            // aiming.
            if (is_pressing)
                HoldingLogic();
        }
    }

    /// <summary>
    /// This function happens when we make the primary key press
    /// </summary>
    private void FirstClickLogic()
    {
        // The guard keeps the anchor where the press began during repeated calls.
        if (!is_pressing)
        {
            if (Input.touchSupported && !is_pc_editor)
                initial_press_pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            else
                initial_press_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // z is zeroed so all aim maths stays in the 2D plane.
            initial_press_pos.z = 0;
            aim_line_renderer.enabled = true;

            is_pressing = true;

            arrow_head.transform.position = initial_press_pos;
            end_arrow_head.transform.position = initial_press_pos;

            arrow_head.SetActive(true);
            end_arrow_head.SetActive(true);
        }
    }

    /// <summary>
    /// This function happens when we make the release key press
    /// </summary>
    private void ReleaseClickLogic()
    {
        if (is_pressing)
        {
            aim_line_renderer.enabled = false;
            is_pressing = false;

            arrow_head.SetActive(false);
            end_arrow_head.SetActive(false);

            // Both line ends go to the anchor, so the old aim is not drawn when the line is next
            // enabled.
            aim_line_renderer.SetPosition(1, initial_press_pos);
            aim_line_renderer.SetPosition(0, initial_press_pos);

            // Launches with the direction left by the last holding update.
            Singleton.Instance.Player.AddForce(current_dir, force_amount);

            Singleton.Instance.AudioManager.PlayLaunchEggSound();
            Singleton.Instance.PointsManager.SetLastJumpHeight();
        }
    }

    private void HoldingLogic()
    {
        if (Input.touchSupported && !is_pc_editor)
            end_press_pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        else
            end_press_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        end_press_pos.z = 0;

        // Clamp example: anchor (0,0) dragged to (6,8) is 10 units away, over a limit of 5, so the
        // end moves to (3,4).
        if ((end_press_pos - initial_press_pos).magnitude > magnitude_limit)
            end_press_pos = initial_press_pos + (end_press_pos - initial_press_pos).normalized * magnitude_limit;

        current_magnitude = (end_press_pos - initial_press_pos).magnitude;

        aim_initial_pos = initial_press_pos;
        aim_initial_pos.y += touch_offset;

        aim_end_pos = end_press_pos;
        aim_end_pos.y += touch_offset;

        aim_line_renderer.SetPosition(1, aim_initial_pos);
        aim_line_renderer.SetPosition(0, aim_end_pos);

        // The launch direction points from the drag end back to the anchor; in the example it is
        // (-3,-4), length 5.
        current_dir = initial_press_pos - end_press_pos;

        arrow_head.transform.position = aim_initial_pos + current_dir.normalized * 0.2f;
        arrow_head.transform.rotation = Quaternion.LookRotation(current_dir, Vector3.forward);

        end_arrow_head.transform.position = aim_end_pos;
        end_arrow_head.transform.rotation = Quaternion.LookRotation(current_dir, Vector3.forward);

        // Unit horizontal on the launch side; Mathf.Sign gives 1 for 0, so a straight vertical
        // pull counts as rightward. Vector2.Angle is unsigned, 0 to 180, so for a direction of
        // (-3, 4) it gives about 53 degrees and the side -1 is passed separately.
        Vector2 horizontal = Vector2.one;
        horizontal.x *= Mathf.Sign(current_dir.x);
        horizontal.y = 0;

        if(show_parabola_debug)
            ParabolaLogic(current_dir, Vector2.Angle(horizontal, current_dir), horizontal.x);

        // The line shader receives the drag length, from 0 up to magnitude_limit.
        PassShaderDistToShader(Vector2.Distance(initial_press_pos, end_press_pos));
    }

    private void PassShaderDistToShader(float _d)
    {
        aim_line_renderer.material.SetFloat("_dist",_d);
    }

    private void StartLogic()
    {
        activate_logic = true;
        is_pressing = false;

        // The player is cached at run start; LateUpdate reads it only once this has set
        // activate_logic.
        player = Singleton.Instance.Player;
    }

    private void StopLogic()
    {
        activate_logic = false;
        is_pressing = false;
    }
}
