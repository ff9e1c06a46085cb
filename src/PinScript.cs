/*
 * Drives a ground enemy in one of two modes, chosen by IsAltScript, and keeps it idle until the
 * hero has been within five jump distances for half a second. Default mode chases the hero; when
 * far enough away, grounded and off cooldown, it pauses, slides its jump sprite to a point beside
 * the hero and snaps the body there. Alt mode patrols, turns at edge colliders and hops straight
 * up in short bursts. Update decides intent, meaning direction and whether to jump, and
 * FixedUpdate applies forces, sharing dir, jumping and the timers.
 */
using UnityEngine;

public class PinScript : GroundEnemy {

	Collider2D myCol;
	Transform jumpSprite;
	SpriteRenderer jumpRenderer;
	SpriteRenderer myRenderer;
	Animator animator;

	Vector3 target = Vector3.zero;
	
	public bool IsAltScript;

	public float JumpDist = 1f;
	public float TimerLength = 0.5f;
	public float JumpTime = 0.5f;
	public float FollowDistanceX = 2f;
	public float FollowDistanceY = 0.5f;
	public float MoveSpeed = 1.2f; 
	
	float activationTimer = 0.5f;
	bool jumping;
	float timer;
	float jumpTime;
	float cd;
	float altJumpDelay = 0.3f;
	float altJumpTime = 0.2f;
	float altJumpReduction = 2f;
	float altJumpForce = 550;

	int grav;
	float jumpDist;
	
	bool patrol = true;
	bool walkleft = true;
	
	bool altMidJump;
	
	void Start () {

		playerTransform = GameObject.Find("player").transform;
		groundCheck = transform.FindChild("groundCheck");
		jumpSprite = transform.FindChild("jumpsprite");
		myTransform = transform;
		myCol = GetComponent<Collider2D>();
		animator = GetComponent<Animator>();
		jumpRenderer = jumpSprite.GetComponent<SpriteRenderer>();
		myRenderer = GetComponent<SpriteRenderer>();
		
		jumpTime = JumpTime;
		timer = TimerLength;
		grav = (int)GetComponent<Rigidbody2D>().gravityScale;
		// With the default JumpDist of 1, the jump distance is 0.64 units, so activation happens
		// within 3.2 units.
		jumpDist = JumpDist*0.64f;
		
		// Enemies on the same layer pass through one another; this setting is global for that
		// layer pair.
		Physics2D.IgnoreLayerCollision(gameObject.layer, gameObject.layer);

		cd = Random.Range(2.5f, 3.5f);

		jumpRenderer.enabled = false;
		myRenderer.enabled = true;

		spawnPickup();
		
		// Only alt mode starts out patrolling; default mode follows the hero until MoveLogic turns
		// patrol on.
		if (!IsAltScript)
			patrol = false;
	}

	// Update is called once per frame
	void Update () {

		if (isActive)
		{
			if (IsAltScript)
			{
				MoveLogic();
				jumping = JumpLogic();
			}
			else
			{
				// During a default-mode jump, movement decisions and the cooldown are frozen, and
				// timer counts the wind-up before JumpPhysics starts sliding.
				if (!jumping)
				{
					jumping = JumpLogic();
					MoveLogic();

					cd -= Time.deltaTime;
				}
				else
				{
					timer -= Time.deltaTime;
				}
			}
		}
		else
		{
			if (playerTransform != null)
			{
				float dis = Vector3.Distance(myTransform.position, playerTransform.position);
				// activationTimer counts down only while the hero is in range and is not reset
				// when he leaves.
				if (dis < jumpDist * 5)
				{
					if (activationTimer < 0)
						isActive = true;
					else
						activationTimer -= Time.deltaTime;
				}
			}
		}
	}

	void FixedUpdate ()
	{
		if (isActive)
		{
			if (IsAltScript)
			{
				MovePhysics();

				// altMidJump keeps the burst running across steps, even after JumpLogic stops
				// reporting a jump once the enemy is off the ground.
				if (altMidJump)
				{
					animator.SetBool("AirBorn", true);
					JumpPhysics();
				}
				else if (jumping)
				{
					JumpPhysics();
					altMidJump = true;
					animator.SetBool("Run", false);
				}
				else
				{
					altJumpDelay -= Time.deltaTime;
					// Waiting resets the burst length, so each hop thrusts for 0.5 s, 25 steps at
					// 0.02 s, whatever value the last hop left behind.
					altJumpTime = 0.5f;
				}
			}
			else
			{
				JumpPhysics();
				
				if (!jumping)
					MovePhysics();
			}
		}
	}

	void OnCollisionEnter2D (Collision2D col){
		if (isActive)
		{
			if (col.gameObject.layer == LayerMask.NameToLayer("edge"))
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
				walkleft = !walkleft;
			}

			if (!IsAltScript && playerTransform != null)
			{
				Vector3 newDir = (playerTransform.position - myTransform.position).normalized;
				// In default mode, any contact pushes the enemy away from the hero with a force of
				// 500.
				GetComponent<Rigidbody2D>().AddForce(new Vector2(500 * newDir.x * -1, 500 * newDir.y * -1));
			}
		}
	}
	
	/// <summary>
	/// Alt mode turns around on edge-layer triggers, just as it does on edge collisions.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col)
	{
		if (isActive && IsAltScript)
		{
			if (col.gameObject.layer == LayerMask.NameToLayer("edge"))
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
				walkleft = !walkleft;
			}
		}
	}

	protected override void MoveLogic ()
	{
		if (playerTransform != null)
		{
			// Outside the FollowDistanceX by FollowDistanceY box, 2 by 0.5 by default, patrol
			// turns on; only Start ever sets it false.
			if (Mathf.Abs(myTransform.position.x - playerTransform.position.x) < FollowDistanceX && Mathf.Abs(myTransform.position.y - playerTransform.position.y) < FollowDistanceY)
			{
			}
			else
			{
				patrol = true;
			}
			
			if (!patrol)
			{
				Vector3 target = playerTransform.position;
				dir = target - myTransform.position;
				
				if (Mathf.Sign(dir.x) > 0)
					walkleft = false;
				else
					walkleft = true;
			}
			
			// dir always ends as a unit left or right vector, so MovePhysics pushes with
			// Acceleration.x × MoveSpeed, 3 × 1.2 = 3.6 by default.
			if (walkleft)
				dir = Vector2.right * -1;
			if (!walkleft)
				dir = Vector2.right;
		}
		else
		{
			dir = Vector3.zero;
		}
	}

	protected override void MovePhysics ()
	{
		if (playerTransform != null)
		{
			bool ground = GroundCheck();
			// Move according to follow or patrol behaviour
			if (!patrol)
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Sign(dir.x) * Acceleration.x * MoveSpeed, 0));
			}
			else
			{
				if (ground)
				{
					GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Sign(dir.x) * Acceleration.x * MoveSpeed, 0));
				}
				else
				{
					GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Sign(dir.x) * Acceleration.x * MoveSpeed, 0));
				}
			}

			// RoundToInt makes the run animation start at about 0.5 units per second, and it plays
			// at |vx| / 1.5 speed.
			if (ground && Mathf.RoundToInt(GetComponent<Rigidbody2D>().velocity.x) != 0)
			{
				animator.SetBool("Run", true);
				
				if (!patrol)
					animator.speed = Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x/1.5f);
				else
					animator.speed = Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x/1.5f);
			}
			else
			{
				animator.speed = 1;
			}

			//Flip
			if (dir.x < 0)
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, 1);
			else
				myTransform.localScale = new Vector3(-1 * Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, 1);
		}
	}

	protected override bool JumpLogic ()
	{
		if (IsAltScript)
		{
			bool ground = GroundCheck();
			
			// altJumpDelay counts down in FixedUpdate only while no hop is running.
			if (ground && altJumpDelay < 0)
			{	
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (playerTransform != null)
			{
				float dis = Vector3.Distance(myTransform.position, playerTransform.position);
				// Default mode jumps only when the hero is farther than jumpDist, the enemy is
				// grounded and cd has run out.
				if (dis > jumpDist && GroundCheck() && cd <= 0)
					return true;
			}
		}
		
		return false;
	}

	protected override void JumpPhysics ()
	{
		if (IsAltScript)
		{
			if (altJumpTime > 0)
			{
				// Thrust decays by a factor of 0.8 each step: 1100, 880, 704 and so on.
				GetComponent<Rigidbody2D>().AddForce(Vector2.up * altJumpForce * altJumpReduction);
				altJumpReduction *= 0.8f;
				altJumpTime -= Time.deltaTime;
				
				if (altJumpTime < 0.1f)
				{
					animator.SetBool("AirBorn", false);
				}
			}
			else
			{
				altMidJump = false;
				
				// Ending a hop restores full thrust and sets a new random delay of 0.2 to 0.4 s.
				altJumpTime = 2;
				altJumpReduction = 2;
				altJumpDelay = Random.Range(0.2f, 0.4f);
				
				animator.SetBool("AirBorn", false);
			}
		}
		else
		{
			if (playerTransform != null)
			{
				if (jumping && timer <= 0)
				{
					// Vector3.zero marks a target not yet chosen; DeactiveJump resets target to
					// it.
					if (target == Vector3.zero)
					{
						Vector2 dir = (playerTransform.position - myTransform.position).normalized;
						float rand = Random.Range(0.25f, 0.75f);
						// rand is positive, so only the sign of dir.x matters, and the target
						// lands one unit on the enemy's side of the hero: enemy at x 2 and hero at
						// x 5 give x 4.
						target = new Vector3(playerTransform.position.x - Mathf.Sign(dir.x * rand), playerTransform.position.y, myTransform.position.z);
						
						animator.SetTrigger("Jump");
					}
					
					// lerp 
					float posX = Mathf.Lerp(jumpSprite.position.x, target.x, Time.deltaTime * 5);
					float posY = Mathf.Lerp(jumpSprite.position.y, target.y, Time.deltaTime * 5);
					
					jumpSprite.position = new Vector3(posX, posY, myTransform.position.z);
					
					// The jump ends once the sprite is under half a unit from the target. Moving
					// the body also moves its child sprite, so the sprite is then put back onto
					// the body.
					if (Mathf.RoundToInt(Vector3.Distance(jumpSprite.position, target)) == 0)
					{
						myTransform.position = target;
						jumpSprite.position = myTransform.position;
						DeactiveJump();
					}
				}
			}
		}
	}
	
	protected override void Attack ()
	{
	}

	protected override bool GroundCheck ()
	{
		// Three rays, one at the centre and two offset by ±0.09 and widening to ±0.11, count as
		// grounded if any of them hits the Ground layer. A hit also clears the AirBorn flag.
		bool ground1 = Physics2D.Linecast(myTransform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

		bool ground2 = Physics2D.Linecast(new Vector2(myTransform.position.x + 0.09f, myTransform.position.y), new Vector2(groundCheck.position.x + 0.11f, groundCheck.position.y), 1 << LayerMask.NameToLayer("Ground"));
		bool ground3 = Physics2D.Linecast(new Vector2(myTransform.position.x - 0.09f, myTransform.position.y), new Vector2(groundCheck.position.x - 0.11f, groundCheck.position.y), 1 << LayerMask.NameToLayer("Ground"));
		
		if (ground1 || ground2 || ground3)
		{
			animator.SetBool("AirBorn", false);
			return true;
		}
		
		return false;
	}

	void DeactiveJump ()
	{
		jumping = false;
		target = Vector3.zero;
		timer = TimerLength;
		jumpTime = JumpTime;
		// Later cooldowns range from 1.5 to 4 s, wider than the first one of 2.5 to 3.5 s.
		cd = Random.Range(1.5f, 4f);
	}
}
