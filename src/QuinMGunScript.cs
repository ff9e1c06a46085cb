/*
 * A charge-up gun. While Shooting, it first counts down ChargeTime while playing a charge sound,
 * then fires every firingRate until overheatTimer reaches OverheatTime. Releasing the trigger
 * resets the charge and cools the overheat back toward zero at the same rate it rose. A slider in
 * the weapon GUI, found by path in the scene, shows the remaining charge while fire is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuinMGunScript : FirearmScript {
    public bool Shooting;
    public float ChargeTime = (0.5f);
    public float OverheatTime = (4f);
    public AudioClip ChargeSound;
    public AudioClip OverheatSound;
    AudioSource myAudio;
    

    private float chargeTimer, overheatTimer;
    Slider chargeSlider;
    WeaponGUICanvas sliderGUI;
    public float OverheatTimer()
    {
        return overheatTimer;
    }
	// Use this for initialization
	void Start ()
    {
        recoil = 90;
        recoilAirMulti = 4;
        firingRate = 0.03f;
        bulletStreams = 2;
        spread = 0.15f;
        recovery = 20;
        kickback = 5f;
        shakeMag = new Vector2(0.1f, 0.1f);
        chargeTimer = ChargeTime;
        overheatTimer = 0;
        ammoCost = 2;
        myTransform = transform;
        GetParent();
        GetBulletSpawn();
        NewBulletPool();
        NewClipPool();
        myAnim = myTransform.GetComponent<Animator>();
        myAudio = myTransform.GetComponent<AudioSource>();
        // Depends on a "Levels UI" object with a "Canvas - Weapon GUI" child whose first child
        // carries both a Slider and a WeaponGUICanvas.
        chargeSlider = GameObject.Find("Levels UI").transform.FindChild("Canvas - Weapon GUI").GetChild(0).GetComponent<Slider>();
        chargeSlider.maxValue = ChargeTime;
        sliderGUI = chargeSlider.GetComponent<WeaponGUICanvas>();
	}
	
	// Update is called once per frame
	void Update ()
    {

        // Overheat grows only while firing; with OverheatTime 4 the gun stops after 4 seconds of
        // firing and drops into the charging branch, which plays the charge sound but cannot fire
        // until the trigger is released and overheat falls.
        if (Shooting && chargeTimer <= 0 && overheatTimer < OverheatTime)
        {
            if (shootCoolDown > 0)
            {
                shootCoolDown -= Time.deltaTime;
            }
            else
            {
                myAudio.Stop();
                myAudio.pitch = 1;
                Shoot();
            }
            overheatTimer += Time.deltaTime;
        }
        else if(Shooting)
        {
            chargeTimer -= Time.deltaTime;
            myAudio.pitch = 1.1f;
            if (Time.timeScale != 0 && !myAudio.isPlaying)
            {
                myAudio.PlayOneShot(ChargeSound);
            }
        }   
        else
        {
            myAudio.Stop();
            chargeTimer = ChargeTime;
            overheatTimer -= Time.deltaTime;
            if (overheatTimer < 0)
            {
                overheatTimer = 0;
            }
        }
        // The slider is hidden every frame and shown again only while fire is held with charge
        // still remaining.
        chargeSlider.value = chargeTimer;
        sliderGUI.SetVisible(false);

        if (Shooting && chargeSlider.value > 0)
        {
            sliderGUI.SetVisible(true);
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
        if (sliderGUI != null)
        {
            sliderGUI.SetVisible(false);
        }
    }
    void OnDestroy()
    {
        ClipPool = null;
    }
}
