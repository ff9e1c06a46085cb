/*
 * Runs a stationary turret that wakes when the player comes within 7 units across and 3 up or
 * down, and sleeps when the player is more than 10 units away. While awake, it attacks only when
 * it has a clear line of sight. Attack alternates between an aiming phase, which turns the arm
 * toward the player, and a firing phase. The firing phase spawns bullets along the arm at
 * ShotDelay spacing until BurstAmount have left.
 */
using UnityEngine;

public class TurretScript : Enemy {

    private Transform armTransform;
    private Transform bulletSpawn;
    public float BurstDelay = 3.0f;
    public float ShotDelay = 1.0f;
    public int BurstAmount = 3;
    public Transform bulletPrefab;

    private AudioSource shootAudio;

    private float burstTimer;
    private float shotTimer;
    private float burstAmount;

    private MuzzleFlashScript muzzleFlash;
    // Use this for initialization
	void Start () {
        playerTransform = GameObject.Find("player").transform;
        myTransform = transform;
        armTransform = myTransform.GetChild(1);
        bulletSpawn = armTransform.GetChild(0);
        myHealth = GetComponent<HealthScript>();
        shootAudio = bulletSpawn.GetComponent<AudioSource>();
        muzzleFlash = armTransform.GetChild(1).GetComponent<MuzzleFlashScript>();

        // Both timers run down only inside Attack, so time spent without line of sight does not
        // count toward them.
        burstTimer = BurstDelay * 1;
        shotTimer = ShotDelay;
	}
	
	// Update is called once per frame
	void Update () {
        if(playerTransform != null)
        {
            if(isActive)
            {
                int mask = LayerMask.GetMask("Ground","Player");
                // The ray tests only the Ground and Player layers, so if it hits Ground first,
                // cover blocks the attack.
                RaycastHit2D r = Physics2D.Raycast(myTransform.position,(playerTransform.position - myTransform.position).normalized, Mathf.Infinity, mask);
                if(r.collider != null)
                    if(r.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
                        Attack();

                if(Vector3.Distance(playerTransform.position, myTransform.position) > 10)
                    isActive = false;
            }
            else if(Mathf.Abs(playerTransform.position.x - myTransform.position.x) < 7)
            {
                if(Mathf.Abs(playerTransform.position.y - myTransform.position.y) < 3)
                {
                    isActive = true;
                }
            }
        }
	}

    protected override void Attack()
    {
        if(burstTimer <= 0)
        {
            if(shotTimer <= 0)
            {
                // Example with the defaults: aiming lasts 3 s, and shots leave 1, 2 and 3 s into
                // the firing phase. After one more ShotDelay, the counter resets and aiming
                // resumes.
                if(burstAmount < BurstAmount)
                {
                    Transform bullet = Instantiate(bulletPrefab, bulletSpawn.position, armTransform.rotation);
                    MoveScript bScript = bullet.GetComponent<MoveScript>();
                    // Direction is the offset from the arm pivot to the spawn point, so bullets
                    // travel along the arm and the vector is not normalized.
                    bScript.Direction = bullet.position-armTransform.position;
                    shotTimer = ShotDelay;
                    burstAmount ++;

                    shootAudio.pitch = 1.0f + Random.Range(-0.1f, 0.1f);
                    shootAudio.Play();

                    muzzleFlash.NewFlash();
                }
                else
                {
                    burstTimer = BurstDelay;
                    burstAmount = 0;
                }
            }
            else
                shotTimer -= Time.deltaTime;  
        }
        else
        {
            burstTimer -= Time.deltaTime;
            float angle = 0;
            Vector2 tDir = playerTransform.position - myTransform.position;
            // This is the angle of the vector from the player to the turret, in degrees. The arm
            // turns a tenth of the remaining gap each frame and holds still while firing.
            angle = Mathf.Atan2(-tDir.y, -tDir.x);
            angle *= Mathf.Rad2Deg;
            if(Mathf.RoundToInt(armTransform.eulerAngles.z) != Mathf.RoundToInt(angle))
            {
                angle = Mathf.DeltaAngle(armTransform.eulerAngles.z, angle);
                angle *= 0.1f;
                armTransform.Rotate(Vector3.forward, angle);
            }
        }
    }

    protected override void MoveLogic()
    {
    }

    protected override void MovePhysics()
    {
    }
}
