/*
 * Serializable data records for enemy types. EnemyWeaponPrefab pairs a weapon type with its
 * prefab. EnemyDef holds an enemy's prefab, form, entrance, attack timing, damage, health and
 * movement options, keyed by enemyId.
 */
using UnityEngine;

[System.Serializable]
public class EnemyWeaponPrefab
{
	public EnemyWeaponType weaponType;
	public GameObject prefab;
}


[System.Serializable]
public class EnemyDef
{
	public int enemyId;
	public GameObject prefab;
	public EnemyStartingForm startingForm;
	public EnemyEntrance entrance;
	public float targetDistance;
	public EnemyAttackPattern attackPattern;
	public float altDuration;
	public float lifetime;
	public int rateOfFire;
	public float lengthOfAttack;
	public float frequencyOfAttack;
	public float warningDuration;
	public int dpRanged;
	public int dpMelee;
	public int hp;
	public float lateralSpeed;

	public bool fireMovement;
	public EnemyWeaponType weaponType;
	public bool isBoss;

	public bool keepDistance;
	public bool reenter;

	public bool dartAhead;
}
