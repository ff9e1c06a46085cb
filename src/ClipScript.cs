/*
 * Removes the object's Rigidbody2D once a countdown, restarted at PhysicsTime on every enable, has
 * run out while the object is touching something. The collision callbacks keep the contact flag
 * current, so an object still airborne when the timer ends keeps its physics until it lands.
 */
using UnityEngine;

public class ClipScript : MonoBehaviour {


    public float PhysicsTime = 2.0f;
    private Rigidbody2D myRigidbody;
    private Transform myTransform;

    private float physicsTimer;
    
    private bool collide;

	// Use this for initialization
	void OnEnable () 
    {
        myTransform = transform;
        myRigidbody = GetComponent<Rigidbody2D>();
        collide = false;
        physicsTimer = PhysicsTime;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (physicsTimer > 0)
        {
            physicsTimer -= Time.deltaTime;
        }
        else if (collide == true)
        {
            Destroy(myRigidbody);
        }
	}

    void OnCollisionEnter2D()
    {
        collide = true;
    }

    void OnCollisionExit2D()
    {
        collide = false;
    }
}
