/*
 * Makes every object on this enemy's layer ignore collisions with layer 8.
 */
using UnityEngine;

public abstract class FlyingEnemy : Enemy {

	protected void NoWallCollision()
	{
		Physics2D.IgnoreLayerCollision(gameObject.layer, 8, true);
	}
}
