/*
 * Drives a 2D player character. Each frame, Update reads keyboard and mouse input and settles
 * facing, ground contact, fall damage, firing, ducking and pickups. It stores the wanted
 * horizontal force and the jump flag, and FixedUpdate turns those into forces, gravity changes,
 * squash scaling and HUD slider values. Ground contact comes from linecasts in GroundCheck, and a
 * short grace timer (groundTimer) lets the player still count as grounded just after leaving a
 * ledge. Weapons are reached through the PlayerWeapons component on the same object, and ducking
 * or standing is announced through the OnDuck and OnStand events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    public Slider AmmoSlider;
    //Ammo
    public Slider RocketSlider;

    public delegate void EventHandler();
    /// <summary>
    /// Raised from Update on every frame the player is inside a trigger named End, not just once on
    /// entry.
    /// </summary>
    public event EventHandler AtExit;
    /// <summary>
    /// Raised on every frame S is held while ducking is allowed. OnStand is raised when S is
    /// released or when ducking is blocked, and PlayerWeapons hides or reshows the current gun on
    /// these.
    /// </summary>
    public event EventHandler OnDuck;
    public event EventHandler OnStand;
    /// <summary>
    /// Only the x component is read: it is multiplied by the raw horizontal input and applied as a
    /// force, so it sets a push rather than a fixed speed.
    /// </summary>
    public Vector2 Speed = new Vector2(10, 10);
    /// <summary>
    /// Scales the horizontal force while airborne; with Speed.x at 10 the push is 10 on the ground
    /// and 8 in the air.
    /// </summary>
    public float AirMultiplier = 0.8f;
    public float JumpForce = 100;
    //Jumping
    Vector2 movement;
    bool jump;
    public int MinJumpTime = 2;
    public float ForceReduction = 1.2f;
    public int JumpTime = 7;

    //Facing Left or Right
    bool faceLeft = true;
    /// <summary>
    /// Sorting orders given to every gun renderer when the player turns to face left or right, see
    /// Facing.
    /// </summary>
    public int sOrderL = 10;
    public int sOrderR = -10;

    //Transform components for checking
    Transform groundCheck;
    Transform upCheck;
    Transform upCast;
    Transform groundCast;
    Transform sprites;

    //Jump Functions
    bool isGrounded;
    int jumpTime;
    bool jumped;

    //Picking up a new weapon
    bool pickUp;
    /// <summary>
    /// Pickup triggers the player currently overlaps, in order of entry; only the first one can be
    /// taken, see PickUpLogic.
    /// </summary>
    List<PickupScript> selectedPickups = new List<PickupScript>();
    bool duck;

    //Is it allowed to move below the platforms (might be useful to have later)
    public bool canJump = false;
    /// <summary>
    /// Cleared by StopMovement when movement is stopped, so Update zeroes any input toward that
    /// side.
    /// </summary>
    private bool canGoLeft = true,
        canGoRight = true;

    /// <summary>
    /// Also the denominator for the ammo slider, so the slider reads 1 when Ammo equals StartAmmo.
    /// </summary>
    public int StartAmmo = 1000;
    public int Ammo { get; set; }

    public bool Duck
    {
        get { return duck; }
    }


    Animator animator;
    PlayerWeapons playerWeapons;
    public PlayerWeapons PlayerWeapons
    {
        get { return playerWeapons; }
    }

    RocketScript rockets;
    public RocketScript Rockets
    {
        get { return rockets; }
    }

    Rigidbody2D myRigidbody;
    Transform myTransform;

    HealthScript healthScript;
    public WpnType Gun;
    /// <summary>
    /// True while inside the End trigger; the trigger callbacks set and clear it.
    /// </summary>
    bool atEnd;

    PistolScript pistol;
    QuinMGunScript quinMGun;
    ShotgunScript shotgun;
    SniperScript sniper;
    bool disableJump;
    bool disableShoot,
        disableDuck;
    AudioSource footsteps;
    AudioSource jumpSound;
    bool playedjumpSound;
    /// <summary>
    /// While true, the grace period after leaving the ground no longer counts the player as
    /// grounded.
    /// </summary>
    public bool Hit;
    bool jumpGravSwitch;
    bool onGround;
    float jTime;
    bool pressedJumpSinceGround;
    bool jTrigger;
    bool nearGround;
    bool land;

    // Whenever PlayerScript is loaded:
    // Get component from objects that are called, and call methods from
    // other scripts
    void Awake()
    {
        // These child objects must exist under the player, because GroundCheck and
        // OnCollisionStay2D read their positions for linecasts every frame.
        myTransform = transform;
        animator = GetComponent<Animator>();

        groundCheck = myTransform.FindChild("groundCheck");
        groundCast = myTransform.FindChild("groundCast");
        upCheck = myTransform.FindChild("upCheck");
        upCast = myTransform.FindChild("upCast");
        sprites = myTransform.FindChild("Sprites");

        myRigidbody = GetComponent<Rigidbody2D>();
        healthScript = GetComponent<HealthScript>();
    }

    // Use this for initialization
    void Start()
    {
        // Passing false turns collisions between the player's layer and the Bullet layer back on,
        // in case that pair had been set to be ignored.
        Physics2D.IgnoreLayerCollision(
            gameObject.layer,
            LayerMask.NameToLayer("Bullet"),
            false
        );
        footsteps = myTransform.FindChild("Footsteps").GetComponent<AudioSource>();
        jumpSound = myTransform.FindChild("landOnGroundAudio").GetComponent<AudioSource>();
        playerWeapons = GetComponent<PlayerWeapons>();
        // Relies on PlayerWeapons having already filled weaponScriptList in the order pistol, quin
        // gun, shotgun, sniper, rockets; each cast throws if its slot holds a different script
        // type.
        pistol = (PistolScript)playerWeapons.weaponScriptList[0];
        quinMGun = (QuinMGunScript)playerWeapons.weaponScriptList[1];
        shotgun = (ShotgunScript)playerWeapons.weaponScriptList[2];
        sniper = (SniperScript)playerWeapons.weaponScriptList[3];
        rockets = (RocketScript)playerWeapons.weaponScriptList[4];
        if (jumpParticlesPrefab != null)
        {
            // Pools are only built when a prefab is assigned, and PlayParticles checks the prefab
            // for null before touching a pool.
            jPartPool = new ObjectPooler(jumpParticlesPrefab, 3);
        }
        if (runParticlesPrefab != null)
        {
            rPartPool = new ObjectPooler(runParticlesPrefab, 23);
        }

        Ammo = StartAmmo;
        // The rocket starts uncharged; Fire adds elapsed time to this until it reaches RocketTime.
        rockets.RocketTimer = 0;

    }

    // Run once per frame
    void Update()
    {
        // Input and movement logic is skipped while the game is paused with a time scale of zero,
        // but the death check at the end still runs.
        if (Time.timeScale != 0)
        {
            // X axis movement
            float mhor = Input.GetAxisRaw("Horizontal");

            // Prevent movement into the wall
            if (!canGoLeft && mhor < 0)
            {
                // Walls are handled by refusing input toward a blocked side; the flags come from
                // StopMovement, which blocks both sides at once.
                mhor = 0;
            }
            else if (!canGoRight && mhor > 0)
            {
                mhor = 0;
            }

            // Check if player is grounded
            Facing();
            // The return value of GroundCheck, which also counts ground up to 0.4 units further
            // down, is replaced here by onGround, which GroundCheck sets from its shorter probes;
            // only that stricter result is used from here on.
            isGrounded = GroundCheck();
            isGrounded = onGround;

            //FOR FALL DAMAGE ---------
            if (isGrounded)
            {
                // Standing on ground refills the grace timer and records the current height as the
                // landing height for the fall damage check.
                groundTimer = GroundTimer;
                landed = myTransform.position.y;
            }
            else
            {
                // While rising, the highest height reached is kept as the peak.
                if (myRigidbody.velocity.y >= 0 && !isGrounded)
                {
                    peak = myTransform.position.y;
                }
                // Grace period: for up to GroundTimer seconds after leaving ground, and only when
                // not hit and not jumping, the player still counts as grounded, so a jump pressed
                // just after walking off an edge still works.
                groundTimer -= Time.deltaTime;
                if (groundTimer > 0 && !Hit && !jump)
                {
                    isGrounded = true;
                    if (myRigidbody.velocity.y < 0)
                    {
                    }
                    else
                    {
                        myRigidbody.gravityScale = gravScale;
                    }
                }
                else if (groundTimer <= 0)
                {
                    myRigidbody.gravityScale = gravScale;
                }
            }
            // Fall damage needs a drop from peak to landing height of more than 10.88 units.
            // Rising from y 0 to a peak of 12 and landing back at 0 gives 12 and costs 1 HP;
            // landing on a ledge at y 5 gives 7 and costs nothing.
            if (peak - landed > 10.88f && isGrounded)
            {
                healthScript.Damage(1, myTransform, null);
                peak = 0;
                landed = 0;
            }
            if (isGrounded)
            {
                // On the ground the peak follows the player, so the next fall is measured from
                // where it begins.
                peak = myTransform.position.y;
            }
            // Check if player wants to jump

            if (Mathf.Abs(myRigidbody.velocity.x) > 0.01f && !footsteps.isPlaying && isGrounded)
            {
                // Starts the footstep sound when moving sideways on the ground; it is not stopped
                // here when movement ends.
                footsteps.Play();
            }
            // The result is stored in jump only at the end of Update, and FixedUpdate reads it
            // from there.
            bool mjump = JumpLogic();

            //Firing Guns

            if (!disableShoot)
            {
                // disableShoot still holds the value from the previous frame's ducking step,
                // because ducking is handled after firing.
                Fire();
            }

            // Ducking
            duck = false;
            // Ducking is not allowed with the rocket launcher equipped. While S is held,
            // StopMovement blocks moving, jumping and shooting. disableDuck is then set back to
            // false, so this branch repeats and OnDuck is raised on every frame S stays down.
            if (Input.GetKey(KeyCode.S) && Gun != WpnType.rockets)
            {
                duck = true;

                if (!disableDuck)
                {
                    StopMovement(true, true);
                    disableDuck = false;

                    if (OnDuck != null)
                    {
                        OnDuck();
                    }
                }
                else
                {
                    // Reached only when something else has called StopMovement with movement
                    // stopped: the player stays frozen and OnStand is raised so the gun is shown
                    // again.
                    StopMovement(true, true);

                    if (OnStand != null)
                    {
                        OnStand();
                    }
                }
            }
            else if (!disableDuck && Input.GetKeyUp(KeyCode.S))
            {
                // Releasing S lifts every block that ducking set, including any set elsewhere
                // through StopMovement.
                StopMovement(false, false);

                if (OnStand != null)
                {
                    OnStand();
                }
            }

            if (atEnd && AtExit != null)
            {
                AtExit();
            }

            // pickUp is true only on the frame E goes down.
            if (Input.GetKeyDown(KeyCode.E))
            {
                pickUp = true;
            }
            else
            {
                pickUp = false;
            }
            PickUpLogic();
            // movement is horizontal only; vertical motion comes from JumpPhysics and gravity.
            jump = mjump;
            movement = new Vector2(Speed.x * mhor, 0);
        }
        // Checked even while paused: at zero HP the guns are hidden and PlayerWeapons is turned
        // off, so its Update stops reading weapon keys.
        if (healthScript.HP <= 0)
        {
            playerWeapons.Disable();
            playerWeapons.enabled = false;
        }
    }

    // Update for physics changes
    void FixedUpdate()
    {
        if (Time.timeScale != 0)
        {
            if (AmmoSlider != null)
            {
                // Fraction of ammo left; for example, 250 of 1000 gives 0.25. Ammo is cast to
                // float first so the division is not integer division.
                AmmoSlider.value = (float)Ammo / StartAmmo;
            }
            if (RocketSlider != null)
            {
                RocketSlider.value = rockets.RocketTimer / rockets.RocketTime;
            }
            // Update velocity and add force if moving
            if (!onGround && jump)
            {
                // Holding jump after leaving the ground ends the grace period at once and restores
                // normal gravity.
                groundTimer = -0.1f;
                myRigidbody.gravityScale = gravScale;
            }
            if (!disableJump)
            {
                JumpPhysics();
            }

            RunPhysics();

            // Scale sprite down if duck
            if (duck && !disableDuck)
            {
                // Each physics step while ducking lerps the y scale 40% of the way toward 0.125:
                // from 0.5 it goes to 0.35, then 0.26, then about 0.21. The other branch eases it
                // back toward 0.5 the same way.
                float ySc = 0.125f;

                if (myTransform.localScale.y != 0.125f)
                    ySc = Mathf.Lerp(myTransform.localScale.y, 0.125f, 0.4f);

                myTransform.localScale = new Vector3(
                    transform.localScale.x,
                    ySc,
                    transform.localScale.z
                );

                animator.SetBool("Duck", true);
            }
            else
            {
                // Also taken while ducking is blocked, so the squash is released even if S is
                // still held.
                float ySc = 0.5f;

                if (myTransform.localScale.y != 0.5f)
                    ySc = Mathf.Lerp(myTransform.localScale.y, 0.5f, 0.4f);

                myTransform.localScale = new Vector3(
                    transform.localScale.x,
                    ySc,
                    transform.localScale.z
                );

                animator.SetBool("Duck", false);
            }
        }
    }

    // Collision Detection with: 
    //  - Pickups
    //  - Level ExitPickup
    // PARAMETERS: Collider2D - The collider whos been collided into
    void OnTriggerEnter2D(Collider2D col)
    {
        // The Contains check means repeated enter events for the same pickup add it only once.
        PickupScript pickup = col.GetComponent<PickupScript>();

        if (pickup != null && !selectedPickups.Contains(pickup))
        {
            selectedPickups.Add(pickup);
        }

        if (col.name == "End")
        {
            atEnd = true;
        }
    }

    /// <summary>
    /// Touching the Pit trigger deals one more than the maximum HP on every physics step of
    /// overlap.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.name == "Pit")
        { //Abandon all hope ye who enter here.
            healthScript.Damage(healthScript.MaxHP + 1, myTransform, col);
        }
    }

    /// <summary>
    /// Leaving a pickup's trigger takes it out of the candidate list, so E no longer selects it.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        PickupScript pickup = col.GetComponent<PickupScript>();

        if (pickup != null && selectedPickups.Contains(pickup))
        {
            selectedPickups.Remove(pickup);
        }

        if (col.name == "End")
        {
            atEnd = false;
        }
    }

    /// <summary>
    /// Head bump: while airborne and before the jump button has been released, touching Ground with
    /// the short upCast-to-upCheck linecast hitting Ground zeroes jTime, so JumpPhysics stops
    /// adding upward force.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Ground") && !isGrounded && !jumped && Physics2D.Linecast(upCast.position, upCheck.position, 1 << LayerMask.NameToLayer("Ground")))
        {
            jTime = 0;
        }
    }
    public bool IsGrounded
    {
        get { return isGrounded; }
    }

    public bool HasJumped
    {
        get { return jumped; }
    }


    // Physics calculations for moving left or right
    void RunPhysics()
    {

        // Movement is added as a force on each physics step, so speed builds up over several steps
        // instead of being set directly.
        if (movement.x != 0)
        {
            if (isGrounded)
            {
                //Player Movement when on the ground
                myRigidbody.AddForce(new Vector2(movement.x, 0));

                if (Mathf.Abs(myRigidbody.velocity.x) > 0.05f)
                {
                    // Run particles spawn on every physics step while moving sideways faster than
                    // 0.05 on the ground.
                    PlayParticles(runParticlesPrefab);
                }
                //Forwards and Backwards animations
                if (myRigidbody.velocity.x > 0.01f)
                {
                    // Moving toward the side being faced plays Run, and moving away from it plays
                    // Strafe; for example, velocity to the right while faceLeft is true sets
                    // Strafe.
                    if (!faceLeft)
                    {
                        animator.SetBool("Run", true);
                        animator.SetBool("Strafe", false);
                    }
                    if (faceLeft)
                    {
                        animator.SetBool("Run", false);
                        animator.SetBool("Strafe", true);
                    }
                }
                else if (myRigidbody.velocity.x < -0.01f)
                {
                    if (!faceLeft)
                    {
                        animator.SetBool("Run", false);
                        animator.SetBool("Strafe", true);
                    }
                    if (faceLeft)
                    {
                        animator.SetBool("Run", true);
                        animator.SetBool("Strafe", false);
                    }
                }
                else
                {
                    animator.SetBool("Run", false);
                    animator.SetBool("Strafe", false);
                }

            }
            else
            {
                //Player movement when in the air

                myRigidbody.AddForce(new Vector2(movement.x * AirMultiplier, 0));


                //Sets no animations
                animator.SetBool("Run", false);
                animator.SetBool("Strafe", false);
            }
        }
        else
        {
            //Player is grounded and not moving at all
            animator.SetBool("Run", false);
            animator.SetBool("Strafe", false);
        }
    }
    //Variables for particles on the ground
    public Transform jumpParticlesPrefab,
        runParticlesPrefab;
    private ObjectPooler rPartPool;
    private ObjectPooler jPartPool;
    private bool played;

    /// <summary>
    /// Places a pooled particle object half a unit below the player. Jump particles appear once per
    /// jump, guarded by played, which JumpLogic clears on landing. Run particles appear on each
    /// call, 0.4 units ahead in the direction of horizontal travel.
    /// </summary>
    void PlayParticles(Transform partPrefab)
    {
        //Checks for particle object
        if (partPrefab != null)
        {
            //checks for which particle object
            if (partPrefab == jumpParticlesPrefab)
            {
                if (!played)
                {
                    Transform p = jPartPool.GetPooledObject();
                    p.position = new Vector3(
                        myTransform.position.x,
                        myTransform.position.y - 0.5f,
                        p.position.z
                    );
                    p.gameObject.SetActive(true);

                    played = true;
                }
            }
            else if (partPrefab == runParticlesPrefab)
            {
                Transform p = rPartPool.GetPooledObject();
                p.position = new Vector3(
                    myTransform.position.x + 0.4f * Mathf.Sign(myRigidbody.velocity.x),
                    myTransform.position.y - 0.5f,
                    p.position.z
                );
                p.gameObject.SetActive(true);
            }
        }
    }

    void JumpPhysics()
    {
        //Jump is pressed, timer is set to zero, and has not jumped yet
        if (jump && groundTimer > 0 && jTime == JTime && !jumped)
        {
            // Jump start needs the grace timer still running and jTime still full. The force is
            // JumpForce times jTime, so with JumpForce 100 and JTime 1 the first push is 100, and
            // jTime then drops by the fixed time step, for example to 0.98 with a 0.02 step.
            PlayParticles(jumpParticlesPrefab);
            myRigidbody.AddForce(new Vector2(0, 1) * JumpForce * jTime);
            jTime -= Time.fixedDeltaTime;
        }
        else if (jump && jTime > 0 && !jumped && pressedJumpSinceGround)
        {
            // Holding jump keeps pushing with a force that shrinks as jTime counts down, until
            // jTime reaches zero.
            PlayParticles(jumpParticlesPrefab);
            myRigidbody.AddForce(new Vector2(0, 1) * JumpForce * jTime);
            jTime -= Time.fixedDeltaTime;
        }
        else if (MinTime < jTime && jumped)
        {
            // After the button is released, a shrinking push continues until jTime falls to
            // MinTime.
            myRigidbody.AddForce(new Vector2(0, 1) * JumpForce * jTime);
            jTime -= Time.fixedDeltaTime;
        }
        else if (groundTimer > 0 && !onGround)
        {
            // During the grace period off a ledge gravity is switched off, so the player hangs
            // level instead of dropping.
            myRigidbody.gravityScale = 0;
        }
        else if (onGround)
        {
            // Back on the ground, normal gravity is restored.
            myRigidbody.gravityScale = gravScale;
        }
    }

    // Fire a gun based on input keys or mouse buttons
    void Fire()
    {
        // Each gun gets its own trigger handling. The pistol and sniper fire once per press, the
        // shotgun calls Shoot on every frame the button is held, and the quin gun only has its
        // Shooting flag set. Not pressing clears recoiled on the current gun.
        if (Gun == WpnType.pistol)
        {
            if (pistol != null)
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    pistol.Shoot();
                }
                else
                {
                    pistol.recoiled = false;
                }
            }
        }
        else if (Gun == WpnType.shotgun)
        {
            if (shotgun != null)
            {
                if (Input.GetButton("Fire1"))
                {
                    shotgun.Shoot();
                }
                else
                {
                    shotgun.recoiled = false;
                }
            }
        }
        else if (Gun == WpnType.sniper)
        {
            if (sniper != null)
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    sniper.Shoot();
                }
                else
                {
                    sniper.recoiled = false;
                }
            }
        }
        else if (Gun == WpnType.qMGun)
        {
            if (quinMGun != null)
            {
                if (Input.GetButton("Fire1") && !disableShoot)
                {
                    quinMGun.Shooting = true;
                }
                else
                {
                    quinMGun.recoiled = false;
                    quinMGun.Shooting = false;
                }
            }
        }


        //Rockets
        if (rockets.RocketTimer >= rockets.RocketTime)
        {
            // Once charged, F equips the rocket launcher and arms it. The S check uses GetKeyDown,
            // so only an S press on that same frame blocks it. Charging only advances while Fire
            // is called, so it pauses while shooting is blocked.
            if (Input.GetKeyDown(KeyCode.F) && !Input.GetKeyDown(KeyCode.S) && Gun != WpnType.rockets)
            {
                playerWeapons.Equip(WpnType.rockets);
                rockets.Fired = false;
                rockets.Fireall = true;
            }
        }
        else
        {
            rockets.RocketTimer += Time.deltaTime;
        }
    }

    // Set direction of player based on where mouse is (used for grenades/rockets)
    void Facing()
    {
        // Facing follows the mouse: the cursor's world position is compared with the player's.
        // When the cursor is exactly level in x, the previous facing is kept.
        float x = Mathf.Abs(myTransform.localScale.x);
        Vector3 mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - myTransform.position;
        bool prevFaceLeft = faceLeft;

        // Look left
        if (mPos.x < 0)
            faceLeft = true;
        // Look right
        else if (mPos.x > 0)
            faceLeft = false;

        animator.SetBool("FaceLeft", faceLeft);

        // Work is done only when the facing changes: a positive x scale for left and a negative
        // one for right, a new gun sorting order, and the guns moved to their side.
        if (faceLeft && !prevFaceLeft)
        {
            myTransform.localScale = new Vector3(
                x,
                myTransform.localScale.y,
                myTransform.localScale.z
            );
            playerWeapons.SortGuns(sOrderL);

            playerWeapons.FlipGuns(faceLeft);
        }
        else if (!faceLeft && prevFaceLeft)
        {
            myTransform.localScale = new Vector3(
                -1f * x,
                myTransform.localScale.y,
                myTransform.localScale.z
            );
            playerWeapons.SortGuns(sOrderR);

            playerWeapons.FlipGuns(faceLeft);
        }
    }

    // Logic for picking up a pickup
    void PickUpLogic()
    {
        // Only the first overlapped pickup is handled. Pressing E marks it selected. Once the
        // pickup's own pickedUp flag is true, which this class never sets, its weapon type is
        // equipped and the pickup object is destroyed and dropped from the list.
        if (selectedPickups.Count > 0)
        {
            if (pickUp)
            {
                selectedPickups[0].selected = true;
            }

            if (selectedPickups[0].pickedUp)
            {
                playerWeapons.Equip(selectedPickups[0].type);
                Destroy(selectedPickups[0].gameObject);
                selectedPickups.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Grace timer: positive while the player still counts as grounded after leaving the ground;
    /// refilled from GroundTimer on landing.
    /// </summary>
    private float groundTimer = 0.1f;
    /// <summary>
    /// Starting value for jTime, the jump thrust budget that JumpPhysics counts down.
    /// </summary>
    public float JTime = 1;
    public float MinTime = 0.1f;
    private float GroundTimer = 0.1f;
    /// <summary>
    /// Gravity scale used whenever gravity is turned back on after the grace-period hover.
    /// </summary>
    public float gravScale = 25f;
    float peak;
    float landed;
    
    /// <summary>
    /// Probes for ground with linecasts against the Ground layer. Three vertical casts from
    /// groundCast to groundCheck, at the center and 0.105 to each side, decide onGround. The same
    /// three, extended 0.4 further down, decide the return value and nearGround. Two horizontal
    /// casts reaching 0.126 to each side look for walls at foot level.
    /// </summary>
    bool GroundCheck()
    {
        if (isGrounded)
        {

        }
        float x = 0.105f;
        float y = 0.4f;

        bool head = Physics2D.Linecast(groundCast.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        bool Right = Physics2D.Linecast(new Vector2(groundCast.position.x + x, groundCast.position.y), new Vector2(groundCheck.position.x + x, groundCheck.position.y), 1 << LayerMask.NameToLayer("Ground"));
        bool Left = Physics2D.Linecast(new Vector2(groundCast.position.x - x, groundCast.position.y), new Vector2(groundCheck.position.x - x, groundCheck.position.y), 1 << LayerMask.NameToLayer("Ground"));
        bool headL = Physics2D.Linecast(groundCast.position, new Vector2(groundCheck.position.x, groundCheck.position.y - y), 1 << LayerMask.NameToLayer("Ground"));
        bool RightL = Physics2D.Linecast(new Vector2(groundCast.position.x + x, groundCast.position.y), new Vector2(groundCheck.position.x + x, groundCheck.position.y - y), 1 << LayerMask.NameToLayer("Ground"));
        bool LeftL = Physics2D.Linecast(new Vector2(groundCast.position.x - x, groundCast.position.y), new Vector2(groundCheck.position.x - x, groundCheck.position.y - y), 1 << LayerMask.NameToLayer("Ground"));
        bool Left2 = Physics2D.Linecast(groundCast.position, new Vector2(groundCast.position.x - x * 1.2f, groundCast.position.y), 1 << LayerMask.NameToLayer("Ground"));
        bool Right2 = Physics2D.Linecast(groundCast.position, new Vector2(groundCast.position.x + x * 1.2f, groundCast.position.y), 1 << LayerMask.NameToLayer("Ground"));
        
        Debug.DrawLine(groundCast.position, groundCheck.position);
        Debug.DrawLine(new Vector2(groundCast.position.x + x, groundCast.position.y), new Vector2(groundCheck.position.x + x, groundCheck.position.y - y));
        Debug.DrawLine(new Vector2(groundCast.position.x - x, groundCast.position.y), new Vector2(groundCheck.position.x - x, groundCheck.position.y - y));
        var nG = headL || RightL || LeftL;

        bool Sides = false;

        // All three short casts hitting means solid ground. If only some hit, it counts only when
        // neither side cast touches a wall, so brushing a wall edge is not taken as floor.
        if (head && Right && Left)
        {
            Sides = true;
        }
        else if (head || Right || Left)
        {
            if (!Left2 && !Right2)
            {
                Sides = true;
            }
        }
        if (Sides)
        {
            // The Jump animator flag is always the opposite of onGround.
            animator.SetBool("Jump", false);
            onGround = true;
        }
        else
        {
            animator.SetBool("Jump", true);
            onGround = false;
        }
        // The near-ground result is what the method returns.
        if (nG)
        {
            if (myRigidbody.velocity.y < 0)
            {

            }
            nearGround = true;
            return true;
        }

        nearGround = false;
        return false;
    }
    /// <summary>
    /// Reads the Jump button and keeps the jump state: it marks the release, arms a reset when
    /// landing while falling, resets the jump budget on landing, and plays the jump sound once per
    /// jump.
    /// </summary>
    bool JumpLogic()
    {
        bool groundedJumping = Input.GetButton("Jump");
        jump = groundedJumping;

        if (!jump && pressedJumpSinceGround)
        {
            // Releasing the button after a jump began marks the jump as jumped, which switches
            // JumpPhysics to its shrinking after-release push.
            jumped = true;
        }
        else if (jTime <= 0)
        {
        }

        //trigger to set grav back to normal
        if (!pressedJumpSinceGround || jumped)
        {
            // Touching ground while moving down arms jTrigger, letting the reset below run even
            // while the button is still held.
            if (onGround)
            {
                if (myRigidbody.velocity.y < 0)
                {
                    jTrigger = true;
                }
            }
        }
        //reset jump
        if ((jumped && onGround && !jump) || (onGround && jTrigger && jump))
        {
            // Landing reset: refills jTime and the grace timer, clears the jump flags and sound
            // guards, plays the footstep sound once as a landing sound, and zeroes vertical
            // velocity.
            jumped = false;
            groundTimer = GroundTimer;
            jTime = JTime;
            jTrigger = false;
            pressedJumpSinceGround = false;
            playedjumpSound = false;
            played = false;
            if (!footsteps.isPlaying && !land)
            {
                footsteps.Play();
                land = true;
            }
            myRigidbody.velocity = new Vector2(
                myRigidbody.velocity.x,
                0
            );
        }

        //play sound
        if (jump && onGround)
        {
            // The jump sound plays once per jump, on the ground or within the grace period; land
            // is cleared so the landing sound can play again.
            pressedJumpSinceGround = true;
            if (!jumpSound.isPlaying && !playedjumpSound)
            {
                jumpSound.Play();
                playedjumpSound = true;
                land = false;
            }

        }
        if (jump && groundTimer > 0)
        {
            pressedJumpSinceGround = true;
            if (!jumpSound.isPlaying && !playedjumpSound)
            {
                jumpSound.Play();
                playedjumpSound = true;
                land = false;
            }
        }
        // Returns the raw held state of the button.
        return groundedJumping;
    }

    // Checks if entity is going left
    // RETURN: bool - true for going left
    public bool GoingLeft()
    {
        // Direction comes from horizontal velocity; when that is exactly zero, the facing
        // direction is used instead.
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();

        // Check if going in a direction first
        if (rigid.velocity.x > 0)
        {
            return false;
        }
        else if (rigid.velocity.x < 0)
        {
            return true;
        }
        else
        {
            return faceLeft;
        }
    }

    // Stop movement of player
    public void StopMovement(bool stopMoves, bool stopAttacks)
    {
        // stopMoves blocks left and right input, jump physics and ducking, and stopAttacks blocks
        // firing. Passing false lifts each block, whoever set it.
        if (stopMoves)
        {
            canGoLeft = false;
            canGoRight = false;
            disableJump = true;
            disableDuck = true;
        }
        else
        {
            canGoLeft = true;
            canGoRight = true;
            disableJump = false;
            disableDuck = false;
        }

        if (stopAttacks)
        {
            disableShoot = true;
        }
        else
        {
            disableShoot = false;
        }
    }

    public void StopMovement(bool stop)
    {
        // Applies the same flag to movement and attacks.
        StopMovement(stop, stop);
    }
}
