/*
 * Defines a mouse-aimed weapon base and the firearm layer built on it. Subclasses set their tuning
 * in Start, then call GetParent before NewClipPool, which sizes the clip pool from the player's
 * ammo. Each frame Rotate aims at the cursor and adds a decaying kickback. Shoot spends ammo once,
 * then UseWeapon fires one pooled bullet per stream and pushes the player back. EnableChildSprites
 * must run before ChildSpriteSortingOrder, which reads its cached array.
 */
using UnityEngine;

//>>>>>>>>>>>BEGIN INTERFACES

public interface IRotatable
{
    void Rotate();
    void Aim();
}

//>>>>>>>>>>>END INTERFACES

//>>>>>>>>>>>BEGIN ABSTRACT CLASSES

public abstract class WeaponScript : MonoBehaviour, IRotatable
{
    //sound
    public AudioSource audioSource;

    /// <summary>
    /// This is the fraction of the remaining angle closed per Aim call: 1 snaps to the cursor in
    /// one frame, and 0.5 halves the gap each frame.
    /// </summary>
    public float RotationSpeed = 1f;
    public float recoil;
    protected float recoilAirMulti;

    protected Vector2 dirOld;

    protected float aOld;

    public bool recoiled = false;
    public bool IsEnabled;

    /// <summary>
    /// This is the current kickback in degrees; Shoot sets it to half of kickback and kickBack
    /// decays it to zero.
    /// </summary>
    protected float kb;
    protected float recovery;
    protected float kickback;

    //objects
    protected Transform myTransform;

    protected Transform playerTransform;
    protected PlayerScript playerScript;
    protected Rigidbody2D playerRigidBody2D;

    protected SpriteRenderer[] spriteRenderers;
    protected SpriteRenderer mySprite;
    protected Animator myAnim;

    public abstract void UseWeapon();

    public abstract void Rotate();

    private float oldEulerAngleZ;

    public void Aim()
    {

        Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - myTransform.position;

        Vector2 v2 = new Vector2(dir.x, dir.y);

        float newAngleZ = 0;

        // With a positive x scale the vector is reversed before Atan2, so a cursor straight to the
        // left gives 0 degrees; with a negative scale, a cursor straight to the right gives 0.
        if (Mathf.Sign(myTransform.localScale.x) > 0)
        {
            newAngleZ = Mathf.Atan2(-v2.y, -v2.x);
        }
        else
        {
            newAngleZ = Mathf.Atan2(v2.y, v2.x);
        }
        
        newAngleZ *= Mathf.Rad2Deg;

        aOld = newAngleZ;
        
        if (Mathf.RoundToInt(myTransform.eulerAngles.z) != Mathf.RoundToInt(newAngleZ))
        {
            // Only targets within 95 degrees of 0 are followed; otherwise the weapon keeps its
            // rotation. DeltaAngle takes the short way round, so a z of 350 and a target of 20
            // turn 30 degrees at RotationSpeed 1.
            if((newAngleZ < 95 && newAngleZ >= 0) || (newAngleZ < 0 && newAngleZ > -95))
            {
                newAngleZ = Mathf.DeltaAngle(myTransform.eulerAngles.z, newAngleZ);
                newAngleZ *= 1;
                myTransform.Rotate(Vector3.forward, newAngleZ * RotationSpeed);
            }


        }

        dirOld = v2;

        oldEulerAngleZ = myTransform.eulerAngles.z;        
    }

    public void GetParent()
    {
        playerTransform = GameObject.Find("player").transform;
        playerScript = playerTransform.GetComponent<PlayerScript>();
        playerRigidBody2D = playerTransform.GetComponent<Rigidbody2D>();
    }

    public void RotateImmediate()
    {
        if (myTransform != null)
        {
            myTransform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, -aOld);
        }
    }

    //find and remember all child sprites
    protected void EnableChildSprites(bool enable)
    {
        //do once
        if (spriteRenderers == null)
        {
            //get sprite renderers
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        }

        // The array is filled on the first call only, so sprites added under the weapon later are
        // never toggled.
        for (int n = 0; n < spriteRenderers.Length; n++)
        {
            spriteRenderers[n].enabled = enable;
        }
    }

    //set child sprites to appropriate sorting order
    protected void ChildSpriteSortingOrder()
    {
        if(mySprite == null)
        {
            mySprite = myTransform.GetComponent<SpriteRenderer>();
        }


        for (int n = 0; n < spriteRenderers.Length; n++)
        {
            spriteRenderers[n].sortingOrder = mySprite.sortingOrder;
        }
    }
}

public abstract class FirearmScript : WeaponScript, IShootable
{
    public Transform BulletPrefab;
    public Transform ClipPrefab;

    public MuzzleFlashScript muzzleFlash;

    protected int ammoCost;

    protected float firingRate;
    protected float shootCoolDown;
    protected float spread;

    protected byte bulletStreams;

    protected Transform spawnPoint;
    protected ShakeScript camShake;

    private int switchWeaponCounter = 0;
    public int SwitchWeaponAtCount = 3;

    //cool pools
    public static ObjectPooler ClipPool;
    protected ObjectPooler bulletPool;

    private Transform[] bullets = new Transform[40];

    protected Vector2 shakeMag = new Vector2(0.5f, 0.5f);

    public void GetBulletSpawn()
    {
        spawnPoint = GetComponentInChildren<BulletSpawnScript>().transform;
    }

    protected void NewBulletPool()
    {
        //create bullets
        if (bulletPool == null)
        {
            bulletPool = new ObjectPooler(BulletPrefab, 10, true);
        }
    }

    protected void NewClipPool()
    {
        //create clips
        if (ClipPool == null && ClipPrefab != null)
        {
            // ClipPool is static, so the first firearm with a clip prefab creates the one pool
            // that every firearm shares, using that firearm's prefab and the player's ammo at that
            // moment as its size.
            ClipPool = new ObjectPooler(ClipPrefab, playerScript.Ammo, false);
        }
    }

    public void Shoot()
    {
        // A pull fires only when the cooldown is over, the weapon is enabled and the player has at
        // least ammoCost. The whole cost is taken once, before any stream fires.
        if (CanAttack && IsEnabled && playerScript.Ammo >= ammoCost)
        {
            //subtract ammo first
            if(playerScript.Ammo >= ammoCost)
            {
                playerScript.Ammo -= ammoCost;
                for (int n = 0; n < bulletStreams; n++)
                {
                    UseWeapon();
                }
            }
            

            //make the camera shake
            if (camShake == null)
            {
                camShake = GameObject.Find("ScreenShake").transform.GetComponent<ShakeScript>();
            }

            if (camShake != null)
            {
                // The shake lasts 0.2 s at twice shakeMag, so the shotgun's 0.25 becomes 0.5 on
                // each axis.
                camShake.ShakeForSeconds(0.2f, shakeMag * 2);
            }
            
            //shooting animation
            if (myAnim != null)
            {
                myAnim.SetTrigger("Shoot");
            }

            //spawn clips
            if (ClipPrefab != null && ClipPool != null)
            {
                var clip = ClipPool.GetPooledObject();

                if (clip != null)
                {
                    clip.position = myTransform.position;
                    clip.gameObject.SetActive(true);

                    // The clip is pushed with 250 times the average of the backward aim direction
                    // and the weapon's up axis. The force is applied 0.01 above its centre, so the
                    // clip also spins.
                    clip.GetComponent<Rigidbody2D>().AddForceAtPosition(((-dirOld.normalized + (Vector2)myTransform.up) / 2) * 250, (Vector2)clip.position + (Vector2)clip.up * 0.01f);
                }
            }

            //spawn vfx
            if (muzzleFlash != null)
            {
                muzzleFlash.NewFlash();
            }

            recoiled = true;

            // Kickback starts at half the weapon's kickback, for example 22.5 degrees for the
            // shotgun.
            kb = kickback / 2;
        }

        else if(IsEnabled && playerScript.Ammo <= ammoCost && switchWeaponCounter == SwitchWeaponAtCount)
        {
            // When ammo is short, each of the first SwitchWeaponAtCount dry pulls restarts the
            // cooldown. The next call after that, even mid-cooldown, resets the counter and equips
            // the pistol; with 3, the fourth attempt switches.
            switchWeaponCounter = 0;
            playerScript.PlayerWeapons.Equip(WpnType.pistol);
            playerScript.StopMovement(false);
        }
        else if (CanAttack && IsEnabled && playerScript.Ammo <= ammoCost && switchWeaponCounter < SwitchWeaponAtCount)
        {
            shootCoolDown = firingRate;
            switchWeaponCounter++;
        }
    }

    public bool CanAttack
    {
        get
        {
            return shootCoolDown <= 0;
        }
        
    }

    public override void UseWeapon()
    {
        Vector3 dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - myTransform.position;
        Vector2 mousePos = new Vector2(dir.x, dir.y);

        //spread calculation
        float spreadX = Random.Range(-spread, spread);
        float spreadY = Random.Range(-spread, spread);

        //direction calculation
        // The bullet's direction runs from the weapon's pivot through the muzzle point, jittered
        // by up to spread on each axis.
        Vector2 bulletDir = new Vector3(spawnPoint.position.x + spreadX, spawnPoint.position.y + spreadY, 0) - myTransform.position;

        // The cooldown is set for every stream and before the pool check, so a full volley still
        // waits one firingRate and the wait starts even when no bullet is available.
        shootCoolDown = firingRate;

        //use bullets from pool instead of instantiating every time
        Transform bullet = null;
        if (bulletPool != null)
        {
            bullet = bulletPool.GetPooledObject();
        }

        if (bullet == null)
        {
            return;
        }

        //calculat bullet position with a little extra spread
        Vector2 bulletPos = new Vector2(mousePos.y, mousePos.x * -1).normalized * Random.Range(-spread/2 - 0.025f, spread/2 + 0.025f);

        //set bullet transforms
        bullet.position = new Vector3(spawnPoint.position.x + bulletPos.x, spawnPoint.position.y + bulletPos.y, 0);

        // The bullet has already been moved sideways, perpendicular to the cursor, by up to
        // spread/2 + 0.025, which is ±0.2 for the shotgun. Its rotation copies the weapon's when
        // the x scale is positive; otherwise x and y are negated and z is kept.
        if (Mathf.Sign(myTransform.localScale.x) > 0)
        {
            bullet.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, myTransform.eulerAngles.z);
        }
        else
        {
            bullet.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, -myTransform.eulerAngles.z) * -1;
        }

        //bullet stuff
        var myBullet = bullet.gameObject.GetComponent<ShotScript>();
        if(myBullet != null)
        {
            myBullet.Team = Affiliation.Player;
        }

        var moveBullet = bullet.gameObject.GetComponent<MoveScript>();
        if (moveBullet != null)
        {
            moveBullet.Direction = bulletDir.normalized;
        }

        //call that dirty recoil function
        bool grounded = playerScript.IsGrounded;
        bool jumped = playerScript.HasJumped;

        if (playerRigidBody2D != null)
        {
            Recoil(playerRigidBody2D, grounded, jumped, mousePos);
        }

        bullet.gameObject.SetActive(true);

        //play sound
        audioSource.pitch = 1f + Random.Range(-0.1f, 0.1f);
        audioSource.Play();
    }

    public void Recoil(Rigidbody2D playerRigidBody2D, bool grounded, bool jumped, Vector2 dir)
    {
        float multi = 0.6f;

        // The push points away from the cursor at 0.6 times recoil and is multiplied by
        // recoilAirMulti unless the player is grounded. An airborne shotgun pellet gives 35 × 3 ×
        // 0.6 = 63, about 1260 per 20-pellet pull.
        if (grounded)
        {
            playerRigidBody2D.AddForce(dir.normalized * recoil * -1 * multi);
        }
        else if (grounded && Input.GetButton("Jump") && !jumped)
        {
            playerRigidBody2D.AddForce(dir.normalized * recoil * recoilAirMulti * -1 * multi);
        }
        else
        {
            playerRigidBody2D.AddForce(dir.normalized * recoil * recoilAirMulti * -1 * multi);
        }
    }

    public override void Rotate()
    {
            if (Time.timeScale != 0)
            {
                if (kb != 0)
                {
                    float n = 0;
                    Aim();
                    n = kickBack();

                    // The kick is added after Aim has turned toward the cursor, so it lands on top
                    // of this frame's aim.
                    myTransform.Rotate(Vector3.forward, n);
                }
                else
                {
                    Aim();
                }
                
            }
        
        
    }

    //applies kickback proportional to the shot fired, then recovers with time
    private float kickBack()
    {
        float newKb = 0;

        // Each frame kb moves toward zero by deltaTime × recovery, so at 60 fps the shotgun's 22.5
        // becomes 18.75. Once kb rounds to 0 it is set to exactly 0, and Rotate stops calling
        // this.
        if (Mathf.RoundToInt(kb) != 0)
        {
            newKb = Mathf.Lerp(kb, newKb, (Time.deltaTime * recovery));
        }

        kb = newKb;

        if (myTransform.localScale.x > 0)
        {
            return -newKb;
        }
        else
        {
            return (newKb);
        }
    }
}
