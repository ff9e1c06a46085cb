/*
 * Moves a ground enemy straight toward the player at a fixed horizontal speed whenever any of
 * three downward linecasts touches the Ground layer. It also flips its sprite to face the player.
 */
using UnityEngine;

public class ZombieScript : MonoBehaviour {
    public int Speed = 2;
    public Transform playerTransform;
    private Transform groundCheck;
    private Transform myTransform;
	// Use this for initialization
	void Start () {
        playerTransform = GameObject.Find("player").transform;
        groundCheck = transform.FindChild("groundCheck");
        myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
      
        // The side casts start 0.09 units and end 0.12 units off centre, so a zombie half over a
        // ledge still counts as grounded.
        bool groundedCenter = Physics2D.Linecast(myTransform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        bool groundedRight = Physics2D.Linecast(new Vector2(myTransform.position.x+0.09f, myTransform.position.y), 
                                          new Vector2(groundCheck.position.x+0.12f,groundCheck.position.y), 
                                          1 << LayerMask.NameToLayer("Ground"));
        bool groundedLeft = Physics2D.Linecast(new Vector2(myTransform.position.x-0.09f, myTransform.position.y), 
                                          new Vector2(groundCheck.position.x-0.12f,groundCheck.position.y), 
                                          1 << LayerMask.NameToLayer("Ground"));
        if(groundedCenter || groundedRight || groundedLeft)
        {
            if(playerTransform != null)
            {
                Vector3 tDir = playerTransform.position;
                Vector2 dir = (tDir - myTransform.position);
                // Vertical velocity is zeroed while grounded, and in the air the velocity is left
                // alone. Example: a player to the right gives a velocity of (2, 0) and an x scale
                // of -2.
                GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(dir.x) * Speed, 0);
                myTransform.localScale = new Vector3(2* Mathf.Sign(dir.x) * -1, myTransform.localScale.y, 1);
            }
        }
	}
}
