/*
 * Moves a bullet or rocket: each physics step its body's velocity is Direction times Speed.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour {

	public Vector2 Direction;
	public float Speed = 10;

	Rigidbody2D myRigidbody;

	void Awake () {
		myRigidbody = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate () {
		myRigidbody.velocity = Direction * Speed;
	}
}
