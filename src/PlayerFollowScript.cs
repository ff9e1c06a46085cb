/*
 * Keeps a gun on the hero: each frame its position is the hero's plus Target, which PlayerWeapons
 * sets when the hero turns, and it faces where he faces (WeaponScript aims a gun with a negative x
 * scale to the right).
 */
using UnityEngine;

public class PlayerFollowScript : MonoBehaviour {

	public Vector3 Target;

	Transform player;

	void Start () {
		player = GameObject.Find("player").transform;
	}

	void Update () {
		if (player != null) {
			transform.position = player.position + Target;
			Vector3 scale = transform.localScale;
			transform.localScale = new Vector3(Mathf.Abs(scale.x) * Mathf.Sign(player.localScale.x), scale.y, scale.z);
		}
	}
}
