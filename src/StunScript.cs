/*
 * Knocks its object back when Stun is called and, if UnhittableOnStun is set, makes it briefly
 * invincible. Invincibility is driven from Update through Invincible. Invincible turns off
 * collisions with the Enemies, FlyingEnemies and Bullet layers, with the collider that hit, and
 * with any enemies being touched, until InvTime runs out, then turns them back on. The collision
 * callbacks track touched enemies so their ignores can be undone. OnDestroy clears the layer
 * ignores because layer settings outlive the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class StunScript : MonoBehaviour {

    public float InvTime = (1f);
    public float StunTime = (0.1f);
    public bool UnhittableOnStun = false;
    public Vector2 StunForce = new Vector2(1000, 500);
    public bool isHit = false;
    public bool isInv = false;


    /// <summary>
    /// invTimer counts down from InvTime during invincibility and is reset to InvTime when it ends.
    /// </summary>
    private float invTimer,stuntimer;
    private bool groundHit = true;
    private Collision2D hitCol;
    private Animator anim;
    private PlayerScript playerScript;
    private HealthScript healthScript;
    private Transform source;
    private Collider2D col;
    private Collider2D myCol;
    private List<Collider2D> touchedEnemies = new List<Collider2D>();
	// Use this for initialization
	void Start ()
    {
        playerScript = GetComponent<PlayerScript>();
        healthScript = GetComponent<HealthScript>();
        anim = GetComponent<Animator>();
        invTimer = InvTime;
        stuntimer = StunTime;
        myCol = GetComponent<Collider2D>();
	}
	
	// Update is called once per frame
    void Update()
    {

        if (isInv)
        {
            Invincible();
        }
	}


    void FixedUpdate()
    {

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            // Touching enemy colliders are kept so Invincible can ignore and later restore each
            // one individually.
            touchedEnemies.Add(col.collider);
        }
           
    }

    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Enemies"))
           touchedEnemies.Remove(col.collider);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
    }

    public void Stun(int xDir,Collider2D col)
    {
        // Stun does nothing once HP is zero or below.
        if (healthScript.HP > 0)
        {
            Vector2 force = StunForce;

            if (playerScript != null)
            {
                playerScript.Hit = true;
                if (playerScript.IsGrounded)
                {
                    groundHit = true;
                }
                else
                {
                    groundHit = false;
                }
                // With no direction given (xDir 0), knockback goes opposite to GoingLeft: -1 when
                // not going left, 1 when going left.
                if (!playerScript.GoingLeft() && xDir == 0)
                {
                    xDir = -1;
                }
                else if (playerScript.GoingLeft() && xDir == 0)
                {
                    xDir = 1;
                }

                playerScript.StopMovement(true);
            }
            // Velocity is cleared first so the knockback is the same whatever the body's previous
            // motion.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            // A hit in the air zeroes the vertical force: the default (1000, 500) with xDir -1
            // becomes (-1000, 0) in the air and (-1000, 500) on the ground. Without a
            // PlayerScript, groundHit keeps its last value, which starts as true.
            if (!groundHit)
            {
                force.y *= 0;
            }
            force.x *= xDir;

            GetComponent<Rigidbody2D>().AddForce(force);

            stuntimer -= Time.deltaTime;
            if (UnhittableOnStun)
            {
                this.col = col;
                isInv = true;
                // Called once here so the ignores take effect at once; Update then calls it every
                // frame while isInv is set.
                Invincible();
            }
        }

    }

    void Invincible()
    {
        // Once 40% of InvTime has passed (timer at or below 60%), the hit animation ends and
        // movement is released while collisions stay ignored; with InvTime 1, control returns
        // after 0.4 s and collisions come back at 1 s.
        if (invTimer <= InvTime * 0.6f)
        {
            if (anim != null)
            {
                anim.SetBool("Hit", false);

                if (playerScript != null)
                {
                    playerScript.Hit = false;
                }
            }
            if (playerScript != null)
            {
                playerScript.StopMovement(false);
            }
        }

        // On expiry every ignore added in the other branch is reversed and the timer is reset for
        // the next stun.
        if (invTimer <= 0)
        {
            if (anim != null)
            {

                anim.SetBool("Hit", false);
            }
            if (col != null)
            {
                //Removing Collider ignore
                Physics2D.IgnoreCollision(myCol, col, false);
                
            }
            for (int i = 0; i < touchedEnemies.Count; i++)
            {
                if (touchedEnemies[i] != null)
                {
                    //Removing Collider ignore
                    Physics2D.IgnoreCollision(myCol, touchedEnemies[i], false);
                }
            }
            //Removing Layer ignore
            Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Enemies"), false);
            Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("FlyingEnemies"), false);
            Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Bullet"), false);
            hitCol = null;
            isInv = false;
            invTimer = InvTime;
        }
        else
        {
            if (col != null)
            {
                //Adding Collider ignore
                Physics2D.IgnoreCollision(myCol, col, true);
                
            }
            // Re-applied every frame while the timer runs, covering any colliders added to
            // touchedEnemies since the last frame.
            for (int i = 0; i < touchedEnemies.Count; i++)
            {
                if (touchedEnemies[i] != null)
                {
                    //Adding Collider ignore
                    Physics2D.IgnoreCollision(myCol, touchedEnemies[i], true);
                }
            }
            
            //Adding Layer ignore
            Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Enemies"), true);
            Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("FlyingEnemies"), true);
            Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Bullet"), true);
        }
        invTimer -= Time.deltaTime;
    }

    void OnDestroy()
    {
        //Removing Layer ignore
        Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Enemies"), false);
        Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("FlyingEnemies"), false);
        Physics2D.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Bullet"), false);
    }
}
