/*
 * Sets up a 20-pellet shotgun on the shared firearm base. Start fills in its tuning, finds the
 * player and muzzle, builds the pools and caches the animator and audio source. Update then runs
 * the cooldown, aim and child sorting each frame.
 */
using UnityEngine;

public class ShotgunScript : FirearmScript
{
    public AudioClip ReloadSound;
    private bool reloadPlayed = false;
    private AudioSource myAudio;

    void Start()
    {
        recoil = 35f;
        recoilAirMulti = 3f;

        firingRate = 0.75f;
        bulletStreams = 20;

        spread = 0.35f;
        recovery = 10f;
        kickback = 45f;

        shakeMag = new Vector2(0.25f, 0.25f);

        ammoCost = 6;

        myTransform = transform;

        GetParent();
        GetBulletSpawn();

        NewBulletPool();
        NewClipPool();

        myAnim = myTransform.GetComponent<Animator>();
        myAudio = myTransform.GetComponent<AudioSource>();
    }

    void Update()
    {
        if (shootCoolDown > 0)
        {
            shootCoolDown -= Time.deltaTime;
            // With a 0.75 s cooldown, the reload sound starts about 0.25 s after a shot and plays
            // once per shot.
            if (shootCoolDown < 0.5 && !reloadPlayed)
            {
                myAudio.PlayOneShot(ReloadSound);
                reloadPlayed = true;
            }
        }

        if (CanAttack)
        {
            reloadPlayed = false;
        }

        //set rotation
        Rotate();

        //make sure child sprites are drawn properly
        ChildSpriteSortingOrder();
    }

    //handle child sprites
    void OnEnable()
    {
        //make sure child sprites are visible
        EnableChildSprites(true);
    }

    void OnDisable()
    {
        //make sure child sprites are not visible
        EnableChildSprites(false);

        if (shootCoolDown > 0)
        {
            // Disabling the weapon mid-cooldown restarts the full wait and cuts off the reload
            // sound.
            shootCoolDown = firingRate;
            myAudio.Stop();
            reloadPlayed = false;
        }
    }
}
