/*
 * A rocket launcher that fires Shots rockets in one burst. Once Fireall is set, player input is
 * blocked and Shooting is forced on, and each time the cooldown runs out one rocket is fired and
 * one rocket sprite is hidden. After the last shot it resets the count, marks itself Fired and
 * re-equips the previous gun through PlayerWeapons, giving input back.
 */
using UnityEngine;

public class RocketScript : FirearmScript {

    public int Shots = 3;
    public bool Fired { get; set; }
    public float RocketTime = (5f);
    public float RocketTimer { get; set; }
    public bool Fireall;
    public bool Shooting;
    
    public int Shot;
    
    
    AudioSource myAudio;
    PlayerWeapons playerWeapons;

    public int GetShot()
    {
        return Shot;
    }
	// Use this for initialization
	void Start ()
    {
        recoil = 50;
        recoilAirMulti = 2.2f;
        firingRate = 0.15f;
        bulletStreams = 1;
        spread = 0.15f;
        recovery = 20;
        kickback = 15;
        shakeMag = new Vector2(0.1f, 0.1f);
        ammoCost = 0;
        myTransform = transform;
        GetParent();
        GetBulletSpawn();
        NewBulletPool();
        Fired = false;
        myAnim = myTransform.GetComponent<Animator>();
        myAudio = myTransform.GetComponent<AudioSource>();
        playerWeapons = playerTransform.GetComponent<PlayerWeapons>();
	}
	
	// Update is called once per frame
	void Update ()
    {

        
        if (Shooting && !Fired)
        {
            if (shootCoolDown > 0)
            {
                shootCoolDown -= Time.deltaTime;
            }
            else
            {
                Shoot();
                Shot++;
                // Hides sprites from the end backward: with Shots at 3, shots 1, 2 and 3 hide
                // indices 3, 2 and 1, so spriteRenderers needs at least Shots + 1 entries.
                int RocketSpriteID = Shots - (Shot - 1);
                spriteRenderers[RocketSpriteID].enabled = false;
            }
            // Fired stays set afterward, which closes both the shooting branch and the Fireall
            // trigger until it is cleared.
            if (Shot == Shots)
            {
                Shot = 0;
                RocketTimer = 0;
                Fired = true;
                Fireall = false;
                playerWeapons.Equip(playerWeapons.PrevGun);
                playerWeapons.TakeInput = true;
                
            }
        }
        if (Fireall && !Fired)
        {
            playerWeapons.TakeInput = false;
            Shooting = true;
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
        if (shootCoolDown > 0)
        {
            shootCoolDown = firingRate;
        }
    } 


}
