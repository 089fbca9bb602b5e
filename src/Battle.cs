using UnityEngine;

public class Battle
{
	// Applies the attack damage from one Actor to another.
	public static void ApplyAttack(Actor source, Actor target, AttackInfo info)
	{
		target.TakeDamage(CalculateFinalDamage(source, target, info));
	}

	// Calculates the final damage that an AttackInfo will do to a given attacker/target pair
	public static float CalculateFinalDamage(Actor source, Actor target, AttackInfo info)
  	{
		// Source and target are not used yet; damage is taken straight from the AttackInfo.
		return info.damageAmount;
	}
}
