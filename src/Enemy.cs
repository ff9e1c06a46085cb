/*
 * Base class for enemies. Subclasses supply the attack and movement steps and must set myTransform
 * before dropPickup runs.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour {

	public Vector2 Acceleration = new Vector2(3, 3);
	public float maxSpeed = 0.25f;
	
	public Vector3 dir = Vector3.zero;
	
	protected Transform myTransform;
	
	protected HealthScript myHealth;
	
	protected Transform playerTransform;
	
	public Transform pickUpPrefab;
	protected Transform pickUp;
	
	protected bool isActive;
	
	protected abstract void Attack();
	protected abstract void MoveLogic();
	protected abstract void MovePhysics();
	
	protected void spawnPickup()
	{
		if (pickUpPrefab != null)
		{
			// Random.Range(0, 100) returns an integer from 0 to 99, so only 91 to 99 pass, a 9%
			// chance of creating a hidden pickup.
			if (Random.Range(0, 100) > 90)
			{
				pickUp = Instantiate(pickUpPrefab);
				pickUp.gameObject.SetActive(false);
			}
		}
	}
	
	public void dropPickup()
	{
		if (pickUp != null)
		{
			pickUp.position = myTransform.position;
			pickUp.gameObject.SetActive(true);
			pickUp.GetComponent<Rigidbody2D>().AddForce(new Vector2(80 * Random.Range(-1f, 1f), 80));
			// Clearing the reference means each pickup drops at most once.
			pickUp = null;
		}
	}
}
