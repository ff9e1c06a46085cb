/*
 * Prepares a fired rocket each time its object is enabled. It caches the player's rocket launcher
 * and its own components, then picks one of three sprites by how many shots the launcher has
 * already fired in the current burst. Disabling the object acts as the impact: it resets the move
 * speed and spawns an explosion at the rocket's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class RocketShotScript : MonoBehaviour {

    PlayerScript playerScript;
    RocketScript rockets;
    SpriteRenderer mySprite;
    MoveScript moveScript;
    Rigidbody2D myRigidbody;
    public Sprite[] sprites;
    public float TurnTime = (0.1f);
    public float HomingDistance = 2f;
    public Transform RocketExplosionPrefab, RocketParticlePrefab;
    public float ParticleTime;
	float turnTimer,particleTimer;

    Transform myTransform;


    Vector2 target = Vector2.zero;
    List<Transform> enemies = new List<Transform>();
	// Use this for initialization
	void Start ()
    {
        
        
	}
	
    void OnEnable()
    {
        if (myTransform == null)
        {
            myTransform = transform;
        }
        if (playerScript == null)
        {
            playerScript = GameObject.Find("player").GetComponent<PlayerScript>();
        }
        if (rockets == null)
        {
            rockets = playerScript.Rockets;
        }
        if (myRigidbody == null)
        {
            myRigidbody = GetComponent<Rigidbody2D>();
        }
        turnTimer = TurnTime;
        particleTimer = ParticleTime;
        if (mySprite == null)
        {
            mySprite = GetComponent<SpriteRenderer>();
        }
        if (moveScript == null)
        {
            moveScript = GetComponent<MoveScript>();
        }
        if (rockets != null && mySprite != null)
        {
            // Shot is read at enable time; 0 picks sprites[0], 1 picks sprites[1], and anything
            // higher picks sprites[2], so sprites needs three entries.
            if (rockets.Shot == 0)
            {
                mySprite.sprite = sprites[0];
            }
            else if (rockets.Shot == 1)
            {
                mySprite.sprite = sprites[1];
            }
            else
            {
                mySprite.sprite = sprites[2];
            }
        }
    }
	// Update is called once per frame
	void Update ()
    {
	}

    void OnDisable()
    {
        
        // Each disable sets MoveScript.Speed to 10 before spawning RocketExplosionPrefab where the
        // rocket was.
        moveScript.Speed = 10;
        Instantiate(RocketExplosionPrefab, myTransform.position, Quaternion.identity);
    }
}
