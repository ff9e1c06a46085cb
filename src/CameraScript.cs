/*
 * Moves the camera each physics step toward a point three parts hero and one part mouse, clamped
 * to the map's edges, or centres it on the map when the screen is larger than the map. Awake sets
 * the base zoom from the screen height, finds the hero and computes the clamp bounds. While the
 * hero holds the sniper and the right button, the view zooms in, pans only near the screen edges
 * and the hero is held still. On release, Update sets headingHome, so tracking first returns
 * straight to the hero before the mouse lean resumes.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
	Vector2 maxXAndY;
	Vector2 minXAndY;
	public Vector2 MapSize = new Vector2(160, 20);

	public float MaxScrollDist = 2;

	public float xMargin = 1f;
	public float yMargin = 1f;
	public float xSmooth = 8f;
	public float ySmooth = 8f;
	public Transform player;

	PlayerScript playerScript;
	Transform myTransform;
	ShakeScript myShake;
	
	float shakeTimer;
	bool shookX, shookY;
	bool headingHome;

	float oSize;
	int oDenom;
	
	void Awake(){

		// Orthographic size is half the view height in world units: 1080 pixels gives 10.8 / 2 =
		// 5.4, while screens under 540 pixels drop oDenom to 1, so 480 pixels gives 4.8.
		oDenom = 2;
		// Setup some defaults based off device screen resolution
		if (Screen.height < 540)
			oDenom /= 2;
		
		// Zoom in/out
		oSize = Screen.height/100f/oDenom;
		Camera.main.orthographicSize = oSize;
		
		player = GameObject.Find("player").transform;
		myTransform = transform;
		myShake = transform.parent.GetComponent<ShakeScript>();
		playerScript = player.GetComponent<PlayerScript>();

		// Get bounds for offset so that camera does not scroll past our level boundaries
		maxXAndY = new Vector2((0.64f) * (MapSize.x - 1)- ((Screen.width/100)/oDenom) + 0.24f, -0.64f-((Screen.height/100)/oDenom));
		// Screen.width/100 is integer division, so 1920 pixels counts as 19 and halves to 9. With
		// MapSize.x 160 the max x is 0.64 × 159 − 9 + 0.24 = 93 and the min x is 0.4 + 9 = 9.4.
		minXAndY = new Vector2((0.4f) + ((Screen.width/100)/oDenom), (-0.64f)*(MapSize.y) + (Screen.height/100)/oDenom + 0.64f);
	}

	/// <summary>
	/// Measures against the same 3:1 hero-to-mouse blend that TrackPlayer aims at, so the camera
	/// moves only once that aim point drifts more than the margin away.
	/// </summary>
	bool CheckXMargin() {
		// Returns true if distance between camera and player is greater
		// than the xMargin.
		return Mathf.Abs(myTransform.position.x - (player.position.x*3 + (GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).x))/4) > xMargin;
	}
	
	bool CheckYMargin() {
		// Returns true if distance between camera and player is greater
		// than the yMargin.
		return Mathf.Abs(myTransform.position.y - (player.position.y*3 + (GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).y))/4) > yMargin;
	}

	void Update() {
		if (Input.GetMouseButtonUp(1) && playerScript.Gun == WpnType.sniper)
		{
			headingHome = true;
			playerScript.StopMovement(false, false);
		}
	}
	
	void FixedUpdate ()
	{
		if (player != null)
			TrackPlayer();
	}

	void TrackPlayer(){
		shookX = false;
		shookY = false;

	    float targetX = myTransform.position.x;
		float targetY = myTransform.position.y;

		Vector3 mouse = Input.mousePosition;

		Vector3 mouseFar = GetComponent<Camera>().ScreenToWorldPoint(mouse) - player.position;
		Vector3 maxMousePos = MaxScrollDist * new Vector3(Mathf.Abs(mouseFar.normalized.x), Mathf.Abs(mouseFar.normalized.y));

		if (playerScript.Gun != WpnType.sniper || !Input.GetMouseButton(1)) {
			if (!headingHome) {
				// Clamping the cursor to the screen keeps the lean bounded when the mouse leaves
				// the window.
				float mx = Mathf.Clamp(mouse.x, Screen.width * 0, Screen.width * 1);
				float my = Mathf.Clamp(mouse.y, Screen.height * 0, Screen.height * 1);
				Vector2 mp = GetComponent<Camera>().ScreenToWorldPoint(new Vector2(mx, my));

				if (CheckXMargin())
                {
		    		// Example: hero at x 10 and mouse at world x 14 give an aim of (30 + 14) / 4 =
		    		// 11. Each step covers xSmooth × deltaTime of the gap, which is 0.16 at a 0.02
		    		// s physics step.
		    		targetX = Mathf.Lerp(myTransform.position.x, (3 * player.position.x + mp.x)/4, xSmooth * Time.deltaTime);
				}

				if (CheckYMargin())
					targetY = Mathf.Lerp(myTransform.position.y, (3 * player.position.y + mp.y)/4, ySmooth * Time.deltaTime);

		    	// Bounds apply only when the map is wider than the screen, measured as MapSize.x ×
		    	// 32 × oDenom pixels; otherwise the centring at the end decides.
		    	if (Screen.width < MapSize.x * 32 * oDenom)
		    		targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
				if (Screen.height < MapSize.y * 32 * oDenom)
					targetY = Mathf.Clamp(targetY, minXAndY.y, maxXAndY.y);
			}
			else
            {
				// Returning home skips the mouse lean and the margin check and chases the hero
				// directly.
				targetX = Mathf.Lerp(myTransform.position.x, player.position.x, xSmooth * Time.deltaTime);
				targetY = Mathf.Lerp(myTransform.position.y, player.position.y, ySmooth * Time.deltaTime);

				// headingHome clears once the camera is inside a box of Screen.width/100/4 by
				// Screen.height/100/3 around the hero, using integer division; at 1920 × 1080 that
				// is 4 by 3 units each way.
				if (targetX > player.position.x - (Screen.width/100/4) && targetX < player.position.x + (Screen.width/100/4)&& 
					targetY > player.position.y - (Screen.height/100/3) && targetY < player.position.y + (Screen.height/100/3))
					headingHome = false;

				if (Screen.width < MapSize.x * 32 * oDenom)
					targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
				if (Screen.height < MapSize.y * 32 * oDenom)
					targetY = Mathf.Clamp(targetY, minXAndY.y, maxXAndY.y);
			}

			// Restore the default zoom
			if (Camera.main.orthographicSize < oSize)
				Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, oSize, 12 * Time.deltaTime);
			
		}
		else
		{
            // Sniper has different camera behaviour. We focus on the sniper by default and only pan
            // when the player's mouse is at the edge of the screen
			
			if (Input.mousePosition.x < Screen.width/3 || Input.mousePosition.x > Screen.width * 2/3)
				targetX = Mathf.Lerp(myTransform.position.x, GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).x/1, xSmooth * Time.deltaTime * 0.7f);
			else
				targetX = myTransform.position.x;

			// This is called every physics step while aiming and keeps the hero still; Update
			// releases him when the right button comes up.
			playerScript.StopMovement(true, false);
			
			if (Input.mousePosition.y < Screen.height/3 || Input.mousePosition.y > Screen.height * 2/3)
           		targetY = Mathf.Lerp(myTransform.position.y, GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition).y/1, ySmooth * Time.deltaTime * 0.7f);
			else
				targetY = myTransform.position.y;

			// The extra 2 and 1.5 units of slack let the scope view reach a little past the normal
			// bounds.
			if (Screen.width < MapSize.x * 32 * oDenom)
				targetX = Mathf.Clamp(targetX, minXAndY.x-2f, maxXAndY.x+2f);
			if (Screen.height < MapSize.y * 32 * oDenom)
				targetY = Mathf.Clamp(targetY, minXAndY.y-1.5f, maxXAndY.y+1.5f);

			// Zoom is fixed at two thirds of the base size while aiming and is eased back in the
			// other branch.
			Camera.main.orthographicSize = oSize/1.5f;
		}
		
		// A map smaller than the screen is centred: 160 tiles give x = 160 × 0.64 / 2 = 51.2; the map
		// lies below y = 0, so its centre is at negative y.
		if (Screen.width > MapSize.x * 32 * oDenom)
			targetX = MapSize.x*0.64f/2;
		if (Screen.height > MapSize.y * 32 * oDenom)
			targetY = -MapSize.y*0.64f/2;

		myTransform.position = new Vector3(targetX, targetY, transform.position.z);
	}
}
