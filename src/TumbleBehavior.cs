using System.Collections;
using UnityEngine;

/// <summary>
/// Handled tumbling collision for ground enmies
/// </summary>
public class TumbleBehavior : MonoBehaviour
{
	private Coroutine toInterrupt;
	private RigidbodyConstraints oldConstraints;
	
	private bool tumbling = false;
	
	private float tumbleTime = 0.75f;
	private float recoverTime = 0.25f;
	
	// Starts the tumble
	public void StartTumble(TumbleDelegate tumbleDelegate, Quaternion restoreRotation)
	{
		StartCoroutine(TumbleCoroutine(tumbleDelegate, restoreRotation));
	}
	
	private IEnumerator TumbleCoroutine(TumbleDelegate tumbleDelegate, Quaternion restoreRotation)
	{
		tumbling = true;
		
		// The object spends the first half of the tumble on the tumble layer and then returns to
		// the normal enemy layer.
		gameObject.layer = Constants.Layers.EnemyTumble;
		oldConstraints = rigidbody.constraints;
		
		yield return new WaitForSeconds(tumbleTime / 2);
		
		gameObject.layer = Constants.Layers.Enemy;
		
		yield return new WaitForSeconds(tumbleTime / 2);

		// Slerp back to upright
		float elapsedTime = 0f;
		while (elapsedTime <= recoverTime)
		{
			elapsedTime += Time.deltaTime;
			// Slerping from the current rotation with a growing t eases in quickly; t reaches 1 at
			// recoverTime.
			rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, restoreRotation, elapsedTime / recoverTime);
			
			yield return 0;
		}
		
		// Snaps exactly, since the loop can stop just short of the target.
		rigidbody.rotation = restoreRotation;
		
		// Maintain Inspector settings that could have been changed while physics were enabled
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		rigidbody.constraints |= oldConstraints;
		
		tumbling = false;
		
		if (tumbleDelegate != null)
		{
			tumbleDelegate();
		}
	}
	
	// Returns whether this component is currently tumbling
	public bool IsTumbling()
	{
		return tumbling;
	}
}
