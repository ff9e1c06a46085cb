/*
 * Runs one pooled bullet's lifetime. Enabling resets a countdown and hides the sprite and trail.
 * Update shows both once 0.02 s have passed and deactivates the object when the countdown reaches
 * zero. A collision with anything not on the Player layer deactivates it sooner, and OnDisable
 * hides everything again for the next activation.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ShotScript : MonoBehaviour
{

    SpriteRenderer spriteRenderer;
    TrailRenderer trail;

    float timer;
    public int damage = 1;
    public Affiliation Team = Affiliation.Player;

    public float DisableTime = 0.5f;
    public bool ready = true;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        trail = GetComponent<TrailRenderer>();

        trail.sortingLayerID = spriteRenderer.sortingLayerID;
        trail.sortingOrder = spriteRenderer.sortingOrder;

        // Objects on this layer never collide with each other, and the setting applies to the
        // whole physics world.
        Physics2D.IgnoreLayerCollision(gameObject.layer, gameObject.layer);
    }

    void OnEnable()
    {
        spriteRenderer.enabled = false;

        if (trail != null)
        {
            trail.enabled = false;
        }

        timer = DisableTime;
    }

    void Update()
    {
        timer -= Time.deltaTime;

        // With the default 0.5 s, the bullet stays hidden for its first 0.02 s and is visible
        // until 0.5 s.
        if (timer <= 0)
        {
            ready = false;
            gameObject.SetActive(false);
        }

        else if (timer <= DisableTime - 0.02f)
        {
            trail.time = 0.1f;

            spriteRenderer.enabled = true;

            if (trail != null)
            {
                trail.enabled = true;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.layer != LayerMask.NameToLayer("Player"))
        {
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        spriteRenderer.enabled = false;

        if (trail != null)
        {
            trail.enabled = false;
        }
        // A trail time of zero drops any trail points left over from the previous flight.
        trail.time = 0f;

        timer = DisableTime;
    }
}
