/*
 * Tracks hit points for a player, enemy or neutral object and drives its hit and death effects.
 * Trigger hits from opposing shots and contact with opposing HealthScripts call Damage, which
 * applies stun, sound, screen shake and a short time freeze. Reaching zero HP starts the death
 * sequence: colliders and animator are turned off, gibs are shown and a pickup is dropped.
 * FixedUpdate then spawns explosion, dust and a pooled shockwave once, hides the renderers, and
 * counts DeathTime down before destroying the object. The shake reference and shockwave pool are
 * static, created by the first instance that needs them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthScript : MonoBehaviour
{
    public GameObject GibsPrefab;
    private GameObject gibs;
    public int deathForce = 50000;
    public int HP = 1;
    public int MaxHP = 1;
    /// <summary>
    /// Set true by each accepted hit and not cleared in this class.
    /// </summary>
    public bool WasHurt = false;
    public Affiliation Team = Affiliation.Neutral;
    private bool destroying = false;
    private Animator anim;
    private Enemy me;
    private Collider2D[] cols;
    private StunScript myStun;
    private float timer;
    private SpriteRenderer sprite;
    /// <summary>
    /// Time of the last accepted hit, used for the player's invulnerability window and the delayed
    /// time break.
    /// </summary>
    DateTime lasthit;
    /// <summary>
    /// Length in real seconds of the time freeze started by a hit.
    /// </summary>
    public float bTime = 0.05f;
    private Transform myTransform;
    private AudioSource myAudio;
    /// <summary>
    /// Points away from the last damage source; its x sign picks the stun direction.
    /// </summary>
    private Vector2 deathDir = Vector3.zero;
    /// <summary>
    /// Seconds between reaching zero HP and destruction, and the starting value of timer.
    /// </summary>
    public float DeathTime = 0.8f;
    private static ShakeScript shake;
    private bool isHurt = false;
    [SerializeField]
    private List<Transform> sprites = new List<Transform>();
    public Slider healthSlider;
    private SpriteRenderer flash;
    public static ObjectPooler ShockwavePool;
    public Transform ExplosionPrefab;
    public Transform SmokeDustPrefab;
    public Transform ShockwavePrefab;
    public bool ReleaseShockwave = true;
    private Transform shockwave;
    private Transform smokeDust;
    private Transform explosion;
    /// <summary>
    /// Makes the explosion, dust and shockwave spawn only in the first death step.
    /// </summary>
    private bool exploded = false;
    public Vector2 dustSize = new Vector2(0.8f, 1.1f);
    public Material FlattenMat;
    /// <summary>
    /// Kept in the same order as renderers so Flatten(false) can restore each material.
    /// </summary>
    private List<Material> origMats = new List<Material>();
    private List<Renderer> renderers = new List<Renderer>();
    private Transform mainCam;
    private Transform player;


    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        me = GetComponent<Enemy>();
        anim = GetComponent<Animator>();
        mainCam = Camera.main.transform;
        player = GameObject.Find("player").transform;
        // Root colliders are used if there are any, otherwise the children's, so death disables
        // whichever set the object has.
        cols = GetComponents<Collider2D>();
        if (cols.Length == 0)
        {
            cols = GetComponentsInChildren<Collider2D>();
        }
     
        sprite = GetComponent<SpriteRenderer>();
        // Without a root SpriteRenderer the object is treated as multi-part, and every child
        // renderer and its material are recorded in matching order.
        if (sprite == null)
        {
            sprites.AddRange(GetComponentsInChildren<Transform>());

            SpriteRenderer[] sprs = GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < sprs.Length; i++)
            {
                renderers.Add(sprs[i].GetComponent<Renderer>());
                // Reading Renderer.material gives this renderer its own material instance, so
                // later colour changes stay on this object.
                origMats.Add(renderers[i].material);
            }
        }
        else
        {
            renderers.Add(sprite.GetComponent<Renderer>());
            origMats.Add(GetComponent<Renderer>().material);
        }

        if (shake == null)
        {
            shake = GameObject.Find("ScreenShake").GetComponent<ShakeScript>();
        }


        if (Team == Affiliation.Player)
        {
            // Player objects need a child named "Flash", which is shown during each time freeze.
            flash = myTransform.FindChild("Flash").GetComponent<SpriteRenderer>();
        }

        if (ShockwavePrefab != null && ShockwavePool == null)
        {
            // A single pool of 23 shockwaves is built once and shared by all instances.
            ShockwavePool = new ObjectPooler(ShockwavePrefab, 23, true);
        }
        if (GibsPrefab != null)
        {
            gibs = Instantiate(GibsPrefab);
        }

        // HP always starts at MaxHP, whatever HP was set to beforehand.
        HP = MaxHP;
        myStun = GetComponent<StunScript>();
        myAudio = GetComponent<AudioSource>();
        timer = DeathTime;
    }

    void FixedUpdate()
    {
        // Death phase, running each physics step while the countdown is still positive.
        if (HP <= 0 && timer > 0)
        {
            if ((ExplosionPrefab != null && explosion == null) && !exploded)
            {
                explosion = Instantiate(ExplosionPrefab, myTransform.position, Quaternion.identity);
            }
            if ((SmokeDustPrefab != null && smokeDust == null) && !exploded)
            {
                smokeDust = Instantiate(SmokeDustPrefab, myTransform.position, Quaternion.identity);
                smokeDust.position = new Vector2(myTransform.position.x, myTransform.position.y - 0.32f);
                smokeDust.localScale *= UnityEngine.Random.Range(dustSize.x, dustSize.y);
                smokeDust.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 359));
            }
            // Relies on the shared pool having been built by some instance that has a
            // ShockwavePrefab.
            if (!exploded && ReleaseShockwave)
            {
                shockwave = ShockwavePool.GetPooledObject();
                shockwave.position = myTransform.position;
                shockwave.gameObject.SetActive(true);
            }
            exploded = true;

            // The object is hidden by making its colours transparent rather than deactivated, so
            // it stays alive until the timer runs out.
            if (sprite != null)
            {
                GetComponent<Renderer>().material.color = Color.clear;
            }
            if (sprites != null)
            {

                if (Team == Affiliation.Player)
                {
                    for (int i = 0; i < renderers.Count; i++)
                    {
                        renderers[i].material.color = Color.clear;
                    }
                }
                else
                {
                    for (int i = 0; i < renderers.Count; i++)
                    {
                        renderers[i].material.color = Color.clear;
                    }
                }
            }
            // Timer starts at DeathTime, so with a fixedDeltaTime above 0.01 only the first death
            // step fires this aberration.
            if (timer > DeathTime - 0.01f && shake != null)
            {
                shake.ChromAberrForSeconds(0.25f, 6);
            }
            timer -= Time.fixedDeltaTime;
        }
        else if (HP <= 0 && timer <= 0)
        {
            Destroy(gameObject);
        }
        // A non-lethal hit starts its time break on the first physics step at least 0.01 s after
        // the hit; lethal hits start theirs directly in Damage.
        if (isHurt && lasthit.AddSeconds(0.01) < DateTime.Now)
        {
            if (HP > 0)
            {
                StartCoroutine(TimeBreak(bTime));
            }
            isHurt = false;
        }

        if (healthSlider != null)
        {
            // The float cast keeps the fraction: 3 of 5 HP gives 0.6 rather than 0.
            healthSlider.value = (float)HP / MaxHP;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Non-player teams are hurt by every call. The player is hurt only when a StunScript exists
    /// and its InvTime has passed since the last hit.
    /// </summary>
    public void Damage(int d, Transform source, Collider2D col)
    {
        bool canHurt = false;
        if (Team != Affiliation.Player)
        {
            canHurt = true;
            if (myStun != null)
            {
                // For non-players the stun direction comes from deathDir as set earlier by the
                // collision handler, not from source.
                int x = (int)Mathf.Sign(deathDir.x);
                myStun.Stun(x, col);
            }
        }
        else
        {
            if (myStun != null && Team == Affiliation.Player && lasthit.AddSeconds(myStun.InvTime) < DateTime.Now)
            {
                canHurt = true;

                deathDir = new Vector2(myTransform.position.x - source.position.x, myTransform.position.y - source.position.y);
                int x = (int)Mathf.Sign(deathDir.x);
                myStun.Stun(x, col);
            }
        }

        if (canHurt)
        {
            HP -= d;
            if (anim != null)
            {
                anim.SetTrigger("Hit");
            }
            if (myAudio != null)
            {
                myAudio.Play();
            }
            if (shake != null)
            {
                shake.ShakeForSeconds(0.25f, new Vector2(0.3f, 0.3f));
            }



            // The destroying flag lets the death sequence run only once, even if more hits arrive.
            if (HP <= 0 && !destroying)
            {
                if (gibs != null)
                {
                    gibs.transform.position = myTransform.position;
                    gibs.SetActive(true);
                }
                if (shake != null)
                {
                    // Aberration scales with the camera-to-player distance: at distance 0 the
                    // strength stays 3; otherwise the inverse distance is capped at 1, so a
                    // distance of 2 gives 3 + 0.5*7 = 6.5.
                    float dist = ((Vector2)player.position - (Vector2)mainCam.position).magnitude;
                    if (dist != 0)
                    {
                        dist = 1 / dist;
                        dist = Mathf.Clamp(dist, dist, 1f);
                    }
                    shake.ChromAberrForSeconds(0.25f, 3 + dist * 7);
                }


                if (anim != null)
                {
                    anim.enabled = false;
                }
                if (cols != null)
                {

                    for (int i = 0; i < cols.Length; i++)
                    {
                        cols[i].enabled = false;
                    }
                }
                Flatten(true);

                StartCoroutine(TimeBreak(bTime));

                // Saucers get EndLife before the generic enemy handling below.
                if (me is SaucerScript)
                {
                    (me as SaucerScript).EndLife();
                }
                // Enemies drop a pickup and stop their behaviour; objects without an Enemy
                // component halve the game speed instead.
                if (me != null)
                {
                    me.dropPickup();
                    me.enabled = false;
                }
                else
                {
                    Time.timeScale = 0.5f * MainMenuScript.TimeScale;
                }

                destroying = true;
            }
            lasthit = DateTime.Now;
            WasHurt = true;

            // Signals FixedUpdate to start the delayed time break.
            isHurt = canHurt;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        ShotScript shot = col.GetComponent<ShotScript>();
        if (shot != null && shot.Team != Team)
        {
            Rigidbody2D shotRigid = shot.transform.GetComponent<Rigidbody2D>();
            Vector2 velDir = shotRigid.velocity.normalized;
            // Adds an upward push to the shot direction: a shot moving right (1,0) gives (2,1),
            // which normalises to about (0.89, 0.45).
            deathDir = (velDir + new Vector2(velDir.x,1)).normalized;
            if (HP > 0)
            {
                Damage(shot.damage, shot.transform, col);
            }
            // Every opposing shot except the sniper bullet clone is deactivated on contact, even
            // when this object is already dead.
            if (shot.gameObject.name != "sniperBullet(Clone)")
            {
                shot.gameObject.SetActive(false);
            }

        }

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        HealthScript hp = col.gameObject.GetComponent<HealthScript>();
        // Neutral objects take no contact damage; touching an opposing HealthScript costs 1 HP.
        if (hp != null && hp.Team != Team && Team != Affiliation.Neutral)
        {
            Transform altTrans = col.transform;
            deathDir = new Vector2(myTransform.position.x - altTrans.position.x, myTransform.position.y - altTrans.position.y);
            if (HP > 0)
            {
                Damage(1, altTrans, col.collider);
                if (HP <= 0)
                {
                    // Once killed, this object ignores further contact with that collider.
                    Physics2D.IgnoreCollision(col.otherCollider, col.collider);
                }
            }

        }
    }

    /// <summary>
    /// Freezes game time for the given real seconds. Wall-clock DateTime is used because scaled
    /// time is stopped. The flash and flat material are shown during the freeze, then time returns
    /// to the menu's scale.
    /// </summary>
    IEnumerator TimeBreak(double seconds)
    {
        Time.timeScale = 0f * MainMenuScript.TimeScale;
        if (flash != null)
        {
            flash.enabled = true;
        }
        Flatten(true);
        DateTime breakTime = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < breakTime)
        {
            yield return null;
        }
        Time.timeScale = 1f * MainMenuScript.TimeScale;
        if (flash != null)
        {
            flash.enabled = false;
        }
        Flatten(false);
    }

    /// <summary>
    /// True swaps each recorded renderer to FlattenMat when one is set; false restores the
    /// materials saved in Start, matched by index.
    /// </summary>
    private void Flatten(bool b)
    {
        if (b)
        {
            if (sprite != null)
            {
                if (FlattenMat != null)
                {
                    renderers[0].material = FlattenMat;
                }
            }
            else if (sprites != null)
            {
                for (int i = 0; i < renderers.Count; i++)
                {
                    if (FlattenMat != null)
                    {
                        renderers[i].material = FlattenMat;
                    }
                }
            }
        }
        else
        {
            if (sprite != null)
            {
                if (origMats[0] != null)
                {
                    renderers[0].material = origMats[0];
                }
            }
            else if (sprites != null)
            {
                for (int i = 0; i < renderers.Count; i++)
                {
                    if (origMats[i] != null)
                    {
                        renderers[i].material = origMats[i];
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        // Restores game speed in case the object is destroyed during a freeze or after the death
        // slowdown.
        Time.timeScale = 1f * MainMenuScript.TimeScale;
    }
}
