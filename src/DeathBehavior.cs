using System.Collections;
using UnityEngine;

/// <summary>
/// Basic death: The object falls and destroys itself,
/// having spawned Collectibles.
/// </summary>
public class DeathBehavior : MonoBehaviour
{
	public DieEffect effect;
	
	/// <summary>
	/// Total sequence is deathDelay plus collapseTime: 0.25 + 0.2 = 0.45 s before the callback.
	/// </summary>
	private float deathDelay = 0.25f;
	private float collapseTime = 0.2f;
	
	public virtual void StartDeath(DeathDelegate deathDelegate)
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine(DeathCoroutine(deathDelegate));
		}
	}
	
	private IEnumerator DeathCoroutine(DeathDelegate deathDelegate)
	{
		Mover mover = GetComponent<Mover>();
		if (mover != null)
		{
			mover.moverEnabled = false;
		}
		
		// All constraints are released so physics can knock the body over while it dies.
		rigidbody.constraints = RigidbodyConstraints.None;
		
		// Wait a bit before triggering the callback
		yield return new WaitForSeconds(deathDelay);
		
		// Generate Collectibles
		if (CollectibleGenerator.instance != null)
		{
			Enemy enemy = GetComponent<Enemy>();
			// Assumes an Enemy component on this object when a generator exists.
			CollectibleGenerator.instance.GenerateCollectiblesFromData(enemy.Drops, enemy.transform.position);
		}
		
		// Trigger effects
		if (effect != null)
		{
			effect.Fire(transform.position);
		}
		
		// Collapse to tiny size over a quick time
		Vector3 originalScale = transform.localScale;
		float elapsedTime = 0f;
		
		while (elapsedTime <= collapseTime)
		{
			elapsedTime += Time.deltaTime;
			// Factor can fall just below zero on the last frame, giving a tiny mirrored scale for
			// one frame.
			float factor = (collapseTime - elapsedTime) / collapseTime;
			
			transform.localScale = originalScale * factor;
			
			yield return 0;
		}
		
		// Stop moving and call the callback
		if (deathDelegate != null)
		{
			deathDelegate();
		}
	}
}
