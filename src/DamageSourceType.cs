/*
 * Enumerates six kinds of damage source, from projectiles to land mines.
 */
using UnityEngine;

public enum DamageSourceType {
	Projectile,
	Melee,
	Obstacle,
	Continuous,
	LandMine,
	Dino
}
