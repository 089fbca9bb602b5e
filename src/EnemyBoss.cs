using UnityEngine;

/// <summary>
/// Bosses start invulnerable after Initialize; some other code must clear the flag before they can
/// take damage.
/// </summary>
public class EnemyBoss : Enemy
{
	// this is just so the bosses don't get hurt before
	// their behavior trees are ready to deal with it
	public bool invulnerable = false;

	public override void Initialize(GameObject prefabIn, int enemyIdIn, ThriftDataModel.Enemy enemyDefIn, EnemyAudio enemyAudio)
	{
		base.Initialize(prefabIn, enemyIdIn, enemyDefIn, enemyAudio);
		invulnerable = true;
	}

	public override void TakeDamage(AttackInfo damage, GameObject sourceObject, Collision collision)
	{
		if(invulnerable)
		{
			return;
		}

		base.TakeDamage(damage, sourceObject, collision);
	}

	public override AudioClip GetMusicClip()
	{
		// The audio override must be a BossAudio, otherwise the cast gives null and the property
		// access throws.
		var bossAudio = enemyAudioOverride as BossAudio;
		return bossAudio.BossMusicClip;
	}
}
