/*
 * Keeps a gun on the hero: each frame its position is the hero's plus Target, which PlayerWeapons
 * sets when the hero turns.
 */
using UnityEngine;

public class PlayerFollowScript : MonoBehaviour {

	public Vector3 Target;

	Transform player;

	void Start () {
		player = GameObject.Find("player").transform;
	}

	void Update () {
		if (player != null)
			transform.position = player.position + Target;
	}
}
