/*
 * Adds a ground probe point plus grounding and jump steps for walking enemies.
 */
using UnityEngine;

public abstract class GroundEnemy : Enemy {

	protected Transform groundCheck;
	
	protected abstract bool GroundCheck();
	protected abstract bool JumpLogic();
	protected abstract void JumpPhysics();
}
