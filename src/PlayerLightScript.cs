/*
 * Each frame, keeps the light on the hero's x and y at the fixed depth zPos; the hero is found by
 * name at start.
 */
using UnityEngine;

public class PlayerLightScript : MonoBehaviour
{
	public float zPos = 3f;
	
	Transform player;
	Transform myTransform;
	
	void Start ()
	{
		player = GameObject.Find("player").transform;
		myTransform = transform;
	}
	
	void Update ()
	{
		if (player != null)
			myTransform.position = new Vector3(player.transform.position.x, player.transform.position.y, zPos);
	}
}
