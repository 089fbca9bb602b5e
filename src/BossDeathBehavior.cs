using System.Collections;
using UnityEngine;

/// <summary>
/// DeathBehavior specifically for bosses
/// </summary>
public class BossDeathBehavior : DeathBehavior
{
	/// <summary>
	/// Coroutines cannot start on an inactive object, so an inactive boss gets no death sequence
	/// and no callback.
	/// </summary>
	public override void StartDeath(DeathDelegate deathDelegate)
	{
		if (gameObject.activeSelf)
		{
			StartCoroutine(BossDeathCoroutine(deathDelegate));
		}
	}
	
	private IEnumerator BossDeathCoroutine(DeathDelegate deathDelegate)
	{
		// Wait until the boss is in the defeated pose
		BossAnimationController animationController = GetComponent<BossAnimationController>();
		AnimatorStateInfo stateInfoCur = animationController.botAnimator.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo stateInfoNext = animationController.botAnimator.GetNextAnimatorStateInfo(0);
		
		// The health bar hides at once, before the defeated pose is reached.
		PlayerController.instance.uiController.HideBossBar();
		
		// The next state is checked too, so a transition already blending into "defeated" counts.
		while (!stateInfoCur.IsName("defeated") && !stateInfoNext.IsName("defeated"))
		{
			stateInfoCur = animationController.botAnimator.GetCurrentAnimatorStateInfo(0);
			stateInfoNext = animationController.botAnimator.GetNextAnimatorStateInfo(0);
			
			yield return 0;
		}
		
		// Trigger effects
		if (effect != null)
		{
			effect.Fire(transform.position);
		}
		
		// Pop out of existence as soon as another animation takes over
		while (stateInfoCur.IsName("defeated") || stateInfoNext.IsName("defeated"))
		{
			stateInfoCur = animationController.botAnimator.GetCurrentAnimatorStateInfo(0);
			stateInfoNext = animationController.botAnimator.GetNextAnimatorStateInfo(0);
			
			yield return 0;
		}
		
		// Disable the Boss mover
		Mover mover = GetComponent<Mover>();
		if (mover != null)
		{
			mover.moverEnabled = false;
		}
		
		// Stop moving and call the callback
		if (deathDelegate != null)
		{
			// Called only after both waits; if the animator never enters "defeated" this coroutine
			// never ends.
			deathDelegate();
		}
		
		yield break;
	}
}
