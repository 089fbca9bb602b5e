/*
 * Melee enemy weapon that adds nothing to EnemyWeapon's shared setup.
 */
using UnityEngine;

public class EnemyWeaponMelee : EnemyWeapon {

}
