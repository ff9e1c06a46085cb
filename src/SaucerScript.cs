/*
 * Drives a flying enemy that patrols, chases the player with a flickering beam and flies back to
 * where it spawned. Update picks one of three states and mirrors it into the patrol, returnHome
 * and chasing flags. MoveLogic turns that state into a direction and a speed cap, which
 * FixedUpdate applies as force through MovePhysics. Attack runs only while chasing and alternates
 * firing and pause phases.
 */
using UnityEngine;

public class SaucerScript : FlyingEnemy
{
    public float DelayTime = 0.6f;
    public float AttackTime = 0.1f;
    private LineRenderer lineRenderer;
    private float attackTimer;
    private float delayTimer;
    private Transform attack;
    private HealthScript playerHealth;
    private ParticleSystem glow;
    private GameObject glowObject;

    /// <summary>
    /// Index 0 is patrol, 1 is returnHome and 2 is chasing; ChangeStateTo keeps exactly one of them
    /// true.
    /// </summary>
    private bool[] states;
    private bool returnHome;
    private bool chasing;
    private Vector3 home;
    /// <summary>
    /// This is set whenever a chase starts. While it is set and the player is out of range, the
    /// saucer heads home until CheckGoHome clears it.
    /// </summary>
    private bool canCheck;
    public Vector2 PatrolDir = new Vector2(-1,0);
    private PlayerScript pScript;
    private float mSpeed;
    private Vector3 tar = Vector3.zero;
    private bool patrol = true;
    private Transform point;
    private MuzzleFlashScript muzzleFlash;
    private AudioSource myAudio;
    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        playerTransform = GameObject.Find("player").GetComponent<Transform>();
        playerHealth = playerTransform.GetComponent<HealthScript>();
        pScript = playerTransform.GetComponent<PlayerScript>();
        myHealth = GetComponent<HealthScript>();
        muzzleFlash = myTransform.GetChild(1).GetChild(1).GetComponent<MuzzleFlashScript>();
        myAudio = myTransform.GetChild(3).GetComponent<AudioSource>();
        NoWallCollision();
        spawnPickup();

        mSpeed = maxSpeed;
        home = myTransform.position;

        // The array copies the flag values at this moment, so writing a flag directly does not
        // update it; change states through ChangeStateTo instead.
        states = new bool[]{patrol, returnHome, chasing};

        glowObject = myTransform.FindChild("glow").gameObject;
        glow = glowObject.GetComponent<ParticleSystem>();
        glow.GetComponent<Renderer>().sortingLayerName = "FX";
        glow.GetComponent<Renderer>().sortingOrder = 1;
        GetComponentInChildren<TrailRenderer>().sortingLayerName = "FX";
        lineRenderer = GetComponentInChildren<LineRenderer>();
        lineRenderer.sortingLayerName = "FX";
        lineRenderer.sortingOrder = 0;
        lineRenderer.SetVertexCount(0);
        // Starting at AttackTime delays the first beam by that long once firing begins. delayTimer
        // starts at 0, so the firing phase opens immediately.
        attackTimer = AttackTime;
        attack = lineRenderer.transform;
        point= attack.FindChild("point").transform;
        isActive = true;
    }

    // Update is called once per frame
    void Update()
    {
        Physics2D.IgnoreLayerCollision(this.gameObject.layer, LayerMask.NameToLayer("Enemies"), true);
        Physics2D.IgnoreLayerCollision(this.gameObject.layer, LayerMask.NameToLayer("FlyingEnemies"), true);

       if(playerTransform != null && pScript != null)
       {
            if (chasing)
                Attack();
            else
                lineRenderer.SetVertexCount(0);

            // Movement is chosen before the state checks below, so direction and speed follow the
            // state set on the previous frame.
            MoveLogic();

            // A box 5 units across and 4 up or down on each side starts a chase while the player
            // is not ducking. After the saucer is hurt, the box widens to 6 by 5.
            if (Mathf.Abs(playerTransform.position.x - myTransform.position.x) < 5
                && Mathf.Abs(playerTransform.position.y - myTransform.position.y) < 4 && pScript.Duck == false)
            {
                ChangeStateTo(2);
                canCheck = true;
            }
           else if (myHealth.WasHurt
                && Mathf.Abs(playerTransform.position.x - myTransform.position.x) < 6
                && Mathf.Abs(playerTransform.position.y - myTransform.position.y) < 5 && pScript.Duck == false)
            {
                ChangeStateTo(2);
                canCheck = true;
            }
            else if (canCheck == true)
            {
                if (CheckGoHome())
                {
                    ChangeStateTo(1);
                }
            }
            else
                ChangeStateTo(0);
       }
    }

    void FixedUpdate()
    {
        if(isActive)
            MovePhysics();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Hitting a flypoint trigger while patrolling reverses the patrol direction, so flypoints
        // bound the patrol route.
        if(patrol && col.gameObject.layer == LayerMask.NameToLayer("flypoint"))
        {
            PatrolDir *= -1;
        }
        if (col.gameObject.layer == LayerMask.NameToLayer("Bullet"))
        {
            ChangeStateTo(2);
            canCheck = true;
        }
    }

    protected override void MoveLogic()
    {
        Vector3 p = Vector3.zero;
        if(playerTransform != null)
        {
            // The speed cap is maxSpeed while patrolling, 0.5 less on the trip home and 1.0 more
            // while chasing.
            if (patrol)
            {
                mSpeed = maxSpeed;
                dir = PatrolDir;
            }
            else if (returnHome)
            {
                mSpeed = maxSpeed - 0.5f;
                dir = ( home - myTransform.position).normalized;
            }
            else
            {
                mSpeed = maxSpeed + 1.0f;
                p = playerTransform.position;
                dir = (p - myTransform.position).normalized;
            }
        }
        else
            dir = Vector3.zero;
    }

    protected override void MovePhysics()
    {
        if(playerTransform != null)
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(dir.x*Acceleration.x, dir.y*Acceleration.y));

            // The clamp triggers when either axis exceeds mSpeed and rescales the whole velocity
            // to length mSpeed. Example: with mSpeed 3, a velocity of (4, 0) becomes (3, 0). A
            // velocity of (2.5, 2.5) has length about 3.54 but no axis over 3, so it is left
            // alone.
            if(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > mSpeed || Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) > mSpeed)
                GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized* mSpeed;
            
            // Facing follows the intended direction, not the actual velocity: a dir.x of 0 or less
            // gives a positive x scale, anything else a negative one.
            if(dir.x <= 0)
                myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, 1);
            else
                myTransform.localScale = new Vector3(-1*Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, 1);
        }
    }

    protected override void Attack()
    {
        // delayTimer counts down on every call. While it is at or below 0, beams fire until it
        // reaches -1.5*DelayTime, and then it resets to DelayTime for a pause. With DelayTime 0.6,
        // that is about 0.9 s of firing followed by 0.6 s idle, counted only while chasing.
        if(delayTimer <= 0)
        {
            bool hit = false;
            float angle = 0;
            Vector2 tDir = playerTransform.position - myTransform.position;
            if(Mathf.Sign(myTransform.localScale.x) > 0)
                angle = Mathf.Atan2(-tDir.y,-tDir.x);
            else
                angle = Mathf.Atan2(-tDir.y,tDir.x);

            angle *= Mathf.Rad2Deg;
            if(Mathf.RoundToInt(attack.eulerAngles.z) != Mathf.RoundToInt(angle))
            {
                // The beam turns only for angles between 0 and 95 degrees or between -30 and 0
                // degrees. Each frame it covers a tenth of the remaining difference, so it eases
                // toward the player.
                if((angle <95 && angle > 0) || (angle > -30 && angle < 0))
                {
                    angle = Mathf.DeltaAngle(attack.eulerAngles.z, angle);
                    angle *= 0.1f;
                    attack.Rotate(Vector3.forward, angle);
                }
            }
            if(attackTimer <= 0)
            {
                int vtx = 10;
                lineRenderer.SetVertexCount(vtx);
                for(int i = 0; i < vtx;i++)
                {
                    // Each of the 10 vertices steps 0.3 to 0.5 units further along negative local
                    // x, with a vertical jitter that grows with the index. Only the last vertex
                    // moves the point child and is linecast against the Player layer.
                    Vector3 vct = new Vector3((-i*Random.Range(0.3f,0.5f)), (Random.Range(0.1f,-0.1f) * i), 0);
                    lineRenderer.SetPosition(i, vct);

                    if(i == vtx-1)
                    {
                        point.localPosition = vct;
                        hit = Physics2D.Linecast(attack.position, point.position, 1 << LayerMask.NameToLayer("Player"));
                    }
                }

                if(!myAudio.isPlaying)
                {
                    // Pitch lands between 0.6 and 1.0 and volume between 0.4 and 0.6, and a sound
                    // that is still playing is not restarted.
                    myAudio.pitch = 0.8f + Random.Range(-0.2f, 0.2f);
                    myAudio.volume = 0.5f + Random.Range(-0.1f, 0.1f);
                    myAudio.Play();    
                }
                muzzleFlash.NewFlash();
                attackTimer = AttackTime;
            }
            attackTimer -= Time.deltaTime;

            if(delayTimer <= -DelayTime*1.5f)
            {
                delayTimer = DelayTime;
                lineRenderer.SetVertexCount(0);
            }

            // hit is set only on frames that draw a new beam, so each beam deals damage at most
            // once.
            if(hit == true)
            {
                playerHealth.Damage(1, myTransform, null);
            }
        }
        delayTimer -= Time.deltaTime;
    }

    private bool CheckGoHome()
    {
        bool val = true;
        if(Vector2.Distance(myTransform.position, home) < 0.4f)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            canCheck = false;
            val = false;    
        }
        return val;
    }
    private void ChangeStateTo(int index)
    {
        for(int i = 0; i < states.Length; i++)
        {
            if(i == index)
                states[i] = true;
            else
                states[i] = false;
        }
        SetStatesFromArray();
    }
    private void SetStatesFromArray()
    {
        patrol = states[0];
        returnHome = states[1];
        chasing = states[2];
    }
    /// <summary>
    /// This clears the beam and hides the glow, but it does not change the state or isActive.
    /// </summary>
    public void EndLife()
    {
        lineRenderer.SetVertexCount(0);
        glowObject.SetActive(false);
    }
}
