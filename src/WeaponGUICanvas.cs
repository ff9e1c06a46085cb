using UnityEngine;
using UnityEngine.UI;

public class WeaponGUICanvas : MonoBehaviour {

	private Transform myTransform;
	private Transform playerTransform;
	private Image[] images;

	// Use this for initialization
	// Set to the player's transform and make the canvas invisible by default.
	void Start () {
		myTransform = transform;

		playerTransform = GameObject.Find ("player").transform;
		images = this.GetComponentsInChildren<Image>();
		SetVisible(false);

	}
	
	// Update is called once per frame
	// Attempt to follow the player around.
	void Update () {
		if (playerTransform != null) {
			float extra = 0.1f;
			if(playerTransform.localScale.x > 0)
				extra *= -1f;
			myTransform.position = new Vector2(playerTransform.position.x + extra, playerTransform.position.y + 0.8f);
		} else {
			Destroy(this.gameObject);
		}
	}
	
	// Simple script that makes it visible. :O
	public void SetVisible(bool visible) {
		if (visible) {
			for(int i = 0; i < images.Length; i++) {
				images[i].enabled = true;
			}
		} else {
			for(int i = 0; i < images.Length; i++) {
				images[i].enabled = false;
			}
		}
	}
	
	
}
