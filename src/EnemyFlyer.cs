using UnityEngine;

/// <summary>
/// While flying, hits only add up toward a shot-down threshold instead of dealing damage.
/// </summary>
public class EnemyFlyer : Enemy
{
	public float shotDownDamage;	// the amount of damage that this is worth to shoot down when flying
	float flyingDamageTotal = 0;	// the current damage total for shooting this enemy in X seconds to force a "shot down" move sequence
	public string shotDownMoveSequence;	// move sequence that triggers when we do enough damage when flying

	public override void TakeDamage(AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		// Damage applies normally when no shot-down sequence is set or while it is playing.
		if (string.IsNullOrEmpty(shotDownMoveSequence) || mover.GetCurrentMoveSequenceName () == shotDownMoveSequence)
		{
			base.TakeDamage(damage, sourceObject, collision);
		}
		else
		{
			flyingDamageTotal += damage.damageAmount;
			// The total must exceed shotDownDamage, not equal it, and it resets once the sequence
			// starts.
			if(flyingDamageTotal > shotDownDamage)
			{
				mover.Go(GetMoveSequenceIndex(shotDownMoveSequence));
				flyingDamageTotal = 0;
			}
		}
	}
}
