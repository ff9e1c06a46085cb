/*
 * A weapon pickup that picks a random type, pistol or qMGun, on start and shows the matching
 * sprite. While it falls it ignores collisions with every layer but Ground. Once it rests on the
 * ground it restores those collisions, disables its second circle collider and puts its body to
 * sleep. When something sets selected, Update pulls it toward the transform of the object named
 * "player" and reports arrival through pickedUp.
 */
using UnityEngine;

public class PickupScript : MonoBehaviour {

    public WpnType type;
    public Sprite pistolSprite, qMGunSprite;
    public bool selected;
    public bool pickedUp;
    private float moveSpeed = 0.1f;
    private Transform player;
    private Transform myTransform;
    private CircleCollider2D colli;
    private WpnType[] possibleTypes;
	// Use this for initialization
	void Start ()
    {
        player = GameObject.Find("player").GetComponent<Transform>();
        myTransform = transform;
        // Requires at least two CircleCollider2D components; the second is the one disabled once
        // the pickup settles.
        colli = GetComponents<CircleCollider2D>()[1];
        possibleTypes = new WpnType[]{WpnType.pistol, WpnType.qMGun};
        type = possibleTypes[Random.Range(0,possibleTypes.Length)];
        AssignSprites();

        // Layer collision settings are global to the physics system, so checking layer 0 keeps
        // later pickups on the same layer from repeating the loop; only layers 0 to 30 are
        // visited.
        if (!Physics2D.GetIgnoreLayerCollision(gameObject.layer,0))
        {
            for (int i = 0; i < 31; i++)
            {
                if (i != LayerMask.NameToLayer("Ground"))
                {
                    Physics2D.IgnoreLayerCollision(gameObject.layer, i);
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (selected)
        {
            pickedUp = moveToPlayer();
        }
	}

    void AssignSprites()
    {
        if (type == WpnType.pistol)
        {
            GetComponent<SpriteRenderer>().sprite = pistolSprite;
        }
        if (type == WpnType.qMGun)
        {
            GetComponent<SpriteRenderer>().sprite = qMGunSprite;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            // Both velocity components must round to zero, that is, be about 0.5 or less in
            // magnitude, before the pickup counts as landed.
            if (Mathf.RoundToInt(GetComponent<Rigidbody2D>().velocity.x) == 0)
            {
                if (Mathf.RoundToInt(GetComponent<Rigidbody2D>().velocity.y) == 0)
                {
                    if (Physics2D.GetIgnoreLayerCollision(gameObject.layer, 0))
                    {
                        for (int i = 0; i < 31; i++)
                        {
                            if (i != LayerMask.NameToLayer("Ground"))
                            {
                                Physics2D.IgnoreLayerCollision(gameObject.layer, i, false);
                            }
                        }
                    }
                    colli.enabled = false;
                    GetComponent<Rigidbody2D>().Sleep();
                }
            }
        }
        
    }

    /// <summary>
    /// Repeats the landing check while contact lasts, so a pickup that was still sliding when it
    /// first touched ground settles once it slows down.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            if (Mathf.RoundToInt(GetComponent<Rigidbody2D>().velocity.x) == 0)
            {
                if (Mathf.RoundToInt(GetComponent<Rigidbody2D>().velocity.y) == 0)
                {
                    if (Physics2D.GetIgnoreLayerCollision(gameObject.layer, 0))
                    {
                        for (int i = 0; i < 31; i++)
                        {
                            if (i != LayerMask.NameToLayer("Ground"))
                            {
                                Physics2D.IgnoreLayerCollision(gameObject.layer, i,false);
                            }
                        }
                    }
                    colli.enabled = false;
                    GetComponent<Rigidbody2D>().Sleep();
                }
            }
        }

    }

    bool moveToPlayer()
    {
        // Each frame covers moveSpeed of the remaining distance, and moveSpeed grows by a factor
        // of 1.2 (0.1, 0.12, 0.144, ...), so the pull accelerates; once it passes 1, Lerp clamps
        // and the pickup lands exactly on the player.
        float x = Mathf.Lerp(myTransform.position.x, player.position.x, moveSpeed);
        float y = Mathf.Lerp(myTransform.position.y, player.position.y, moveSpeed);

        myTransform.position = new Vector3(x, y, myTransform.position.z);
        if (Vector3.Distance(myTransform.position,player.position) < 0.1)
        {
            
            return true;
        }

        moveSpeed *= 1.2f;
        return false;
    }
}
