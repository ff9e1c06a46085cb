/*
 * Declares capability interfaces for moving, attacking, shooting, jumping and ground checks; only
 * IShootable is public.
 */
using UnityEngine;

interface IMoveable
{
    void MoveLogic();
    void MovePhysics();
}

interface IAttackable
{
    void Attack();
}

public interface IShootable
{
    void Shoot();
}

interface IJumpable
{
    bool JumpLogic();
    void JumpPhysics();
}

interface IGroundBased
{
    bool GroundCheck();
}
