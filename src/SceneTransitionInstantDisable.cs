/*
 * Transition that deactivates its own GameObject on any UpdateTransition call, whatever t is.
 */
using UnityEngine;

public class SceneTransitionInstantDisable : SceneTransition {

	public override void UpdateTransition(float t)
	{
		base.gameObject.SetActive(false);
	}
}
