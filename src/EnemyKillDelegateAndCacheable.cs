/*
 * Declares the enemy-kill callback and an interface exposing a GameObject cache key.
 */
using UnityEngine;

public delegate void EnemyKillDelegate(Enemy target, AttackInfo damage, GameObject sourceObject, Collision collision);

public interface ICacheable
{
	GameObject CacheKey();
}
