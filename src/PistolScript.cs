/*
 * Sets the pistol's firing values inherited from FirearmScript and builds its bullet and clip
 * pools in Start. Update counts down the shot cooldown and keeps aim and sprite order current each
 * frame.
 */
using UnityEngine;

public class PistolScript : FirearmScript {

    // Use this for initialization
    void Start()
    {
        recoil = 200;
        recoilAirMulti = 5;
        firingRate = 0.1f;
        bulletStreams = 1;
        spread = 0.01f;
        recovery = 10;
        kickback = 15;
        shakeMag = new Vector2(0, 0);
        ammoCost = 0;
        myTransform = transform;
        GetParent();
        GetBulletSpawn();
        NewBulletPool();
        NewClipPool();
        myAnim = myTransform.GetComponent<Animator>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (shootCoolDown > 0)
        {
            shootCoolDown -= Time.deltaTime;
        }
        Rotate();
        ChildSpriteSortingOrder();
    }
    void OnEnable()
    {
        EnableChildSprites(true);
    }

    void OnDisable()
    {
        EnableChildSprites(false);
        // A cooldown still running when the pistol is put away restarts at the full firing rate,
        // so switching weapons cannot shorten the wait.
        if (shootCoolDown > 0)
        {
            shootCoolDown = firingRate;
        }
    } 
}
