/*
 * Drives the player body: a physics object launched by impulses, killed by hazards or hard
 * impacts, and tracking whether it rests on ground where a checkpoint may be placed. FixedUpdate
 * runs the grounded raycasts each physics step. Collisions either get ignored, kill the player or
 * play a crack sound. Die uses up a shield first; otherwise it swaps the body for its slice pieces
 * and a death particle. A skin change swaps the sprite, the collider and the child slices object,
 * and Awake registers the player on the shared Singleton so other managers can reach it.
 */
using UnityEngine.Events;
using UnityEngine;

public class JHPlayer : MonoBehaviour
{
    //DATA
    private Rigidbody2D my_rigidbody;
    /// <summary>
    /// Set once Die runs through, so later collision callbacks return at once.
    /// </summary>
    [SerializeField] private bool dead = false;
    /// <summary>
    /// Raised on every AddForce call, after grounded checks are turned back on.
    /// </summary>
    public UnityEvent OnJumpEvent = new UnityEvent();
    [SerializeField] private bool is_grounded = false; public bool IsGrounded {get {return is_grounded;}}
    /// <summary>
    /// When true, Die returns immediately, so neither the shield nor death applies.
    /// </summary>
    [SerializeField] private bool god_mode = false;
    //propiedades
    [SerializeField] private float crash_limit = 2;
    /// <summary>
    /// Only tested when the crash speed is at or below crash_limit, so a crack sound plays only if
    /// this value is set lower than crash_limit.
    /// </summary>
    [SerializeField] private float crash_limit_to_make_sound = 2;
    //CheckPoints
    [SerializeField] private bool can_place_checkpoint = false; public bool CanPlaceCheckpoint {get {return can_place_checkpoint;}}
    /// <summary>
    /// While false, GroundedRayCheck does nothing and the grounded and checkpoint flags keep their
    /// last values; AddForce sets it back to true.
    /// </summary>
    [SerializeField] private bool can_change_grounded = true; public bool CanChangeGrounded {get{return can_change_grounded;} set {can_change_grounded = value;}}
    //normal de colision
    private Vector2 normal = Vector2.zero;
    //layers
    private LayerMask layer_to_collide;
    //acciones
    private bool have_shield; public bool HaveShield {get {return have_shield;} set {if(value){this.GetComponent<SpriteRenderer>().color = Color.grey;}have_shield = value;}}
    [SerializeField] private GameObject particle_prefab; private GameObject ParticlePrefab {get{return particle_prefab;} set{particle_prefab = value;}}
    [SerializeField] private GameObject smoke_particle_prefab; private GameObject SmokeParticlePrefab {get{return smoke_particle_prefab;} set{smoke_particle_prefab = value;}}
    //audio
    private JHAudioManager audio_manager;
    //RAYCASTS
    [SerializeField] private float ray_dist = 1.6f; [SerializeField] private float dist_accepted = 1.8f;
    //RAYCASTS RELATED TO VOLCANOES
    private Vector2 down_dir = new Vector2(0, -1);
    /// <summary>
    /// Result of the last downward ray, whose surface normal aims the second, confirming ray.
    /// </summary>
    private RaycastHit2D raycasthit;
    //MAX TIME RIDING VOLCANOES
    private float time_stuck = 0; private const float MAX_TIME_STUCK = 1;

    //COMPONENTS
    public Rigidbody2D MyRigidbody {get{return my_rigidbody;}}
    /// <summary>
    /// Registers on the Singleton in Awake so other components can reach the player from their
    /// Start; the mask combines the Solid and CloudSolid layer bits so the grounded rays hit both
    /// kinds of ground.
    /// </summary>
    void Awake()
    {
        //settear al player como singleton en la BBDD
        Singleton.Instance.Player = this;
        //componentes
        my_rigidbody = GetComponent<Rigidbody2D>();
        //layers
        layer_to_collide = (1 << LayerMask.NameToLayer("Solid")) | (1 << LayerMask.NameToLayer("CloudSolid"));
    }

    /// <summary>
    /// Reads the audio manager and the skin in Start, after other objects have registered
    /// themselves on the Singleton in Awake.
    /// </summary>
    void Start()
    {
        //get audio manager
        audio_manager = Singleton.Instance.AudioManager;
        //activar skin cargada, si la hay
        if(Singleton.Instance.SkinManager.CurrentSkinAsset != null)
        {
            // Applies whatever skin asset the skin manager holds; with none, the sprite and slices
            // set up in the scene stay.
            ChangeSkin(Singleton.Instance.SkinManager.CurrentSkinAsset);
        }
    }

    /// <summary>
    /// Grounded checks run at the physics rate, so Time.deltaTime in CheckIfStuck is the fixed
    /// step.
    /// </summary>
    void FixedUpdate()
    {
        GroundedRayCheck();
    }

    /// <summary>
    /// Applies an instant impulse of _dir scaled by _force_amount and turns grounded checks back
    /// on, which a caller may have switched off through CanChangeGrounded.
    /// </summary>
    public void AddForce(Vector2 _dir, float _force_amount = 1)
    {
        this.my_rigidbody.AddForce(_dir * _force_amount, ForceMode2D.Impulse);

        can_change_grounded = true;
        OnJumpEvent.Invoke();

        // The smoke test looks at _dir alone, not the scaled force: a direction of length 7 with
        // force 0.5 spawns smoke, one of length 5 with force 3 does not. LookRotation turns the
        // particle's up axis toward _dir, and parenting makes it follow the player.
        if(_dir.magnitude > 6)
        {
            //fx
            GameObject particle = Instantiate(smoke_particle_prefab, transform.position, Quaternion.LookRotation(Vector3.forward, _dir));
            //particle transform on player to stop moving
            particle.transform.SetParent(this.transform);
        }
    }

    /// <summary>
    /// Decides what a hit does: ignore it, kill the player, or play a crack sound.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if(dead)
            return;

        //comprobar si es platform basic y sino break player es true, entonces return
        if(collision.transform.GetComponent<JHPlatformBasic>() != null && !collision.transform.GetComponent<JHPlatformBasic>().BreaksPlayer)
        {
            // Basic platforms that don't break the player are skipped before any crash test, so
            // they never kill or make sound.
            return;
        }

        //normal contact
        normal = collision.contacts[0].normal;

        //crash speed
        Vector3 vel_col = collision.relativeVelocity;
        // Only the part of the relative velocity along the contact normal counts: a hit at speed 5
        // whose direction gives a dot of 0.6 with the normal yields a crash speed of 3, above the
        // default limit of 2; the same speed at a glancing dot of 0.2 yields 1 and is survived.
        float dot = Vector3.Dot(vel_col.normalized, normal.normalized);
        float crash_speed = Mathf.Abs(collision.relativeVelocity.magnitude * dot);

        //comprobar si es hazard
        if(collision.transform.CompareTag("hazard"))
        {
            //1 hit kill for hazards de momento
            Die(-vel_col * 1.5f);
            // Hazards kill at any speed, sending the slices off at 1.5 times the negated relative
            // velocity.
            return;
        }

        //comprobar cuanto bola
        if(crash_speed > crash_limit)
        {
            // Impacts faster than crash_limit along the normal kill, passing the negated relative
            // velocity to the slices.
            Die(-vel_col);
            return;
        }

        //sonido de golpe fuerte
        if(crash_speed > crash_limit_to_make_sound)
        audio_manager.PlayRandomCrackSound();
    }

    /// <summary>
    /// God mode and the shield return first. Otherwise the slices take the velocity and spin while
    /// the rigidbody can still be read, the death particle is placed and restarted, and then the
    /// player is hidden and destroyed.
    /// </summary>
    public void Die(Vector3 _vel)
    {
        if(god_mode)
        return;

        // A shield absorbs one death and resets the grey tint that the HaveShield setter applied.
        if(have_shield)
        {
            have_shield = false;
            this.GetComponent<SpriteRenderer>().color = Color.white;
            return;
        }

        ShowSlices(_vel, this.MyRigidbody.angularVelocity);

        GameObject particle = Singleton.Instance.SkinManager.GetParticleFromMySkin();
        particle.transform.position = transform.position;
        particle.transform.rotation = Quaternion.identity;
        // Simulating zero time with children and restart resets the particle to its start before
        // it is shown.
        particle.GetComponent<ParticleSystem>().Simulate(0, true, true);
        particle.SetActive(true);
        this.gameObject.SetActive(false);

        // Destroy takes effect at the end of the frame, so the lines below still run and the game
        // manager and audio learn of the death.
        Destroy(this.gameObject);

        dead = true;

        Singleton.Instance.GameManager.PlayerDead();
        audio_manager.PlayDieSound();
        audio_manager.ResetRiseAudioSound();
    }

    /// <summary>
    /// Casts straight down; on a hit, casts again against that surface's normal to confirm contact
    /// on sloped ground. If the first ray hits but the second misses, the flags stay as they were.
    /// </summary>
    public void GroundedRayCheck()
    {
        if(!can_change_grounded)
        return;

        Debug.DrawRay(transform.position, down_dir * ray_dist, Color.black);

        //raycast down
        raycasthit = RaycastUnderPlayerCheck(layer_to_collide, down_dir, ray_dist);

        //hay suelo
        if(raycasthit)
        {
            //casto en la normal pero en direccion opuesta

            var touching_ground = RaycastUnderPlayerCheck(layer_to_collide, -raycasthit.normal.normalized, ray_dist);

            // Contact is confirmed, so the player counts as grounded. A checkpoint is allowed only
            // when the downward ray finds no CloudSolid under the player, so cloud platforms
            // ground the player without allowing a checkpoint.
            if(touching_ground)
            {
                Debug.DrawRay(transform.position, -raycasthit.normal.normalized * ray_dist, Color.red);

                //comprobar si es plataforma nube
                can_place_checkpoint = !RaycastUnderPlayerCheck((1 << LayerMask.NameToLayer("CloudSolid")));
                is_grounded = true;
            }
        }
        else
        {
            // Nothing within ray_dist below means airborne, unless CheckIfStuck decides the player
            // has rested long enough.
            can_place_checkpoint = false;
            //resetar todo
            is_grounded = false;
            CheckIfStuck();
        }
    }

    private RaycastHit2D RaycastUnderPlayerCheck(LayerMask _mask, Vector2 _dir, float _dist)
    {
        return Physics2D.Raycast(transform.position, _dir, _dist, _mask);
    }
    /// <summary>
    /// Both overloads cast from the player's centre; this one uses the straight-down direction and
    /// ray_dist.
    /// </summary>
    private RaycastHit2D RaycastUnderPlayerCheck(LayerMask _mask)
    {
        return Physics2D.Raycast(transform.position, down_dir, ray_dist, _mask);
    }


    /// <summary>
    /// Covers resting on something the downward ray misses. While speed stays at or below 0.01, the
    /// timer climbs by the fixed step; once it passes MAX_TIME_STUCK (roughly 50 steps of 0.02 s),
    /// the player counts as grounded. Any movement resets it. On the GroundedRayCheck path
    /// is_grounded was just cleared, so only speed decides.
    /// </summary>
    public void CheckIfStuck()
    {
        //comprobar si la velocidad es 0 o casi
        if(MyRigidbody.velocity.magnitude > 0.01f || is_grounded)
        {
            time_stuck = 0;
        }
        else
        {
            if(time_stuck < MAX_TIME_STUCK)
            {
                time_stuck += Time.deltaTime;
            }

            if(time_stuck > MAX_TIME_STUCK)
            {
                // Grounded without allowing a checkpoint, since can_place_checkpoint was cleared
                // just before this call.
                is_grounded = true;
                return;
            }
        }
    }


    //slices
    private void ShowSlices(Vector3 _vel, float _rot)
    {
        //activar slices
        GameObject slices = transform.GetChild(0).gameObject;
        // The slices object is expected as the first child and is activated before its rigidbodies
        // are set.
        slices.SetActive(true);

        Rigidbody2D[] rb2d_slices = transform.GetChild(0).GetComponentsInChildren<Rigidbody2D>();
        for(int i = 0; i < rb2d_slices.Length; i++)
        {
            // Each slice gets 75% of the death velocity, so (4, -2) becomes (3, -1.5), plus the
            // body's spin.
            rb2d_slices[i].velocity = _vel * 0.75f;
            rb2d_slices[i].angularVelocity = _rot;
        }

        //releasear la parte de slices
        slices.GetComponent<JHSlicesController>().ReleaseSlices(false);
    }

    //skins
    public void ChangeSkin(JHSkinAsset _skin)
    {
        // Records the chosen asset on the skin manager, then swaps the sprite and the death
        // particle prefab.
        Singleton.Instance.SkinManager.CurrentSkinAsset = _skin;

        GetComponent<SpriteRenderer>().sprite = _skin.skin_sprite;
        particle_prefab = _skin.particle_prefab;

        // The polygon collider is replaced so a new one is built around the new sprite; Destroy is
        // deferred, so the old collider lingers until the frame ends.
        if(gameObject.GetComponent<PolygonCollider2D>() != null)
        Destroy(gameObject.GetComponent<PolygonCollider2D>());

        gameObject.AddComponent<PolygonCollider2D>();

        //para cambiar los slices hay que liberar los anteriores
        if(this.transform.childCount > 0)
            this.transform.GetComponentInChildren<JHSlicesController>(true).ReleaseSlices(true);

        //get slices instance
        GameObject slices = Singleton.Instance.SkinManager.GetSlicesFromMySkin();
        // Old slices, found even when inactive, were released first; the new instance is aligned
        // with the player before parenting so it sits over the body.
        slices.transform.position = transform.position;
        slices.transform.rotation = transform.rotation;
        //set it to obj parent
        slices.transform.SetParent(this.transform);
    }
    //por si hay que utilizar esta funcion desde fuera con un enum
    public void ChangeSkin(JHSkinManager.SKIN _skin)
    {
        // Same steps as the asset overload, starting from an enum looked up through the skin
        // manager.
        var skin_asset = Singleton.Instance.SkinManager.GetSkinAsset(_skin);

        Singleton.Instance.SkinManager.CurrentSkinAsset = skin_asset;

        GetComponent<SpriteRenderer>().sprite = skin_asset.skin_sprite;
        particle_prefab = skin_asset.particle_prefab;

        if(gameObject.GetComponent<PolygonCollider2D>() != null)
        Destroy(gameObject.GetComponent<PolygonCollider2D>());

        gameObject.AddComponent<PolygonCollider2D>();

        //para cambiar los slices hay que liberar los anteriores
        if(this.transform.childCount > 0)
            this.transform.GetComponentInChildren<JHSlicesController>(true).ReleaseSlices(true);

        //get slices instance
        GameObject slices = Singleton.Instance.SkinManager.GetSlicesFromMySkin();
        slices.transform.position = transform.position;
        slices.transform.rotation = transform.rotation;
        //set it to obj parent
        slices.transform.SetParent(this.transform);
    }
}
