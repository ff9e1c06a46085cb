/*
 * Each frame, moves this object to where the mouse cursor points in the world, using the main
 * camera.
 */
using UnityEngine;

public class ReticleScript : MonoBehaviour {
	
	private Transform myTransform;
	private Transform player;
	
	private SpriteRenderer spriteRenderer;
	public Sprite[] Sprites = new Sprite[2];

	// Use this for initialization
	void Start () {
		
		myTransform = transform;
		
		player = GameObject.Find("player").transform;
		
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector2 cursorPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

		// Keeps the object's own z so only x and y follow the cursor.
		myTransform.position = new Vector3 (cursorPos.x, cursorPos.y, myTransform.position.z);
	}
}
