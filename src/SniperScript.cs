/*
 * Sets up a single-bullet sniper on the shared firearm base whose aim depends on the right mouse
 * button. With the button released it uses spread 1 and recoil 2500; with it held, zero spread and
 * recoil 30. Each shot costs a quarter of the player's starting ammo, and the reload sound plays
 * once per cooldown.
 */
using UnityEngine;

public class SniperScript : FirearmScript
{

    public AudioClip ReloadSound;
    private bool reloadPlayed = false;
    private AudioSource myAudio;

    void Start()
    {
        recoil = 5500f;
        recoilAirMulti = 1f;

        firingRate = 2.75f;
        bulletStreams = 1;

        spread = 0f;
        recovery = 5f;
        kickback = 95f;

        shakeMag = new Vector2(0.25f, 0.25f);
        if (playerScript == null)
        {
            playerScript = GameObject.Find("player").GetComponent<PlayerScript>();
        }

        // This is integer division: a StartAmmo of 100 costs 25 per shot, and a StartAmmo of 10
        // costs 2.
        ammoCost = playerScript.StartAmmo / 4;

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
        // These are rewritten every frame, which overrides the spread and recoil set in Start.
        if (!Input.GetMouseButton(1))
        {
            spread = 1f;
            recoil = 2500;
        }
        else
        {
            spread = 0f;
            recoil = 30;
        }
        if (shootCoolDown > 0)
        {
            shootCoolDown -= Time.deltaTime;
            // The cooldown starts at firingRate, so this is true on the first frame after a shot
            // and the sound starts right away.
            if (shootCoolDown < firingRate && !reloadPlayed)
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

        if(shootCoolDown > 0)
        {
            shootCoolDown = firingRate;
            myAudio.Stop();
            reloadPlayed = false;
        }
        
    }

}
