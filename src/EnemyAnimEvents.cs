using UnityEngine;
using System.Collections.Generic;

public class EnemyAnimEvents : MonoBehaviour {
	private Enemy enemy = null;
	private CombatBehaviorMelee melee = null;
	public Transform meleeRoot;
	public GameObject meleeFX;
	public Transform leftFoot;
	public GameObject[] leftFootImpactFX;
	public Transform rightFoot;
	public GameObject[] rightFootImpactFX;
	public List<Transform> boundNodes = new List<Transform>();

	private int nextNodeIndex = 0;
	
	public void Start()
	{
		// Resolved once in Start. The melee component is then found under the enemy root, not
		// under this animator.
		enemy = Utilities.GetComponentInParents<Enemy>(transform);
		if (enemy != null)
			melee = enemy.GetComponentInChildren<CombatBehaviorMelee>(); // Query relative to the model root because the model can bind to multiple rigs
	}

	private void ShakeCamera(float intensity)
	{
	}
	
	private void PlayParticles(GameObject particleSys)
	{
		GameObject obj = Singleton<ParticleFactory>.Instance.GetParticleSystem(particleSys);
		obj.transform.position = transform.position;
	}
	
	private void SetNextNode(int nodeIndex)
	{
		nextNodeIndex = nodeIndex;
	}
	
	private void PlayBoundParticles(GameObject particleSys)
	{
		// This only spawns particles when SetNextNode chose an index inside boundNodes; otherwise
		// it does nothing.
		if (boundNodes.Count > nextNodeIndex)
		{
			GameObject obj = Singleton<ParticleFactory>.Instance.GetParticleSystem(particleSys);
			obj.transform.parent = boundNodes[nextNodeIndex];
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
		}
	}
	
	private void DashDamagePoint()
	{
	}
	
	public void OnEnableMelee()
	{
		if (melee && !melee.meleeCollider.enabled)
		{
			CombatBehaviorMelee ourMelee = Utilities.GetComponentInParents<CombatBehaviorMelee>(transform);	// Verify this melee event is attached to the active melee component
			// This skips enabling when the owning melee is not mid-attack, for example after a
			// form switch during a paused attack.
			if (ourMelee && !ourMelee.IsAttacking())	// E.g. we may be paused in the middle of an attack and jump to the alt form where we cannot do anything
				return;
			
			melee.meleeCollider.enabled = true;
	
			if (meleeRoot && meleeFX)
			{
				GameObject obj = Singleton<ParticleFactory>.Instance.GetParticleSystem(meleeFX, enemy);
				obj.transform.position = meleeRoot.position;
				MatchPosition mp = obj.GetComponent<MatchPosition>();
				if (mp)
					mp.MatchTransform(meleeRoot);
			}
		}
	}

	public void OnLeftFootImpact(int fxIndex)
	{
		// A Z velocity above -5 is treated as moving away from the player, so no footstep effects
		// are spawned.
		if (enemy.rigidbody.velocity.z > -5)
			return; // We're moving away from player. Don't show the foot impacts.
		
		// An out-of-range index from the animation event is ignored.
		if (fxIndex < leftFootImpactFX.Length)
			StartFootImpact(leftFoot.transform, leftFootImpactFX[fxIndex]);
	}

	public void OnRightFootImpact(int fxIndex)
	{
		if (enemy.rigidbody.velocity.z > -5)
			return; // We're moving away from player. Don't show the foot impacts.
		
		if (fxIndex < rightFootImpactFX.Length)
			StartFootImpact(rightFoot.transform, rightFootImpactFX[fxIndex]);
	}
	
	public void StartFootImpact(Transform sourceObject, GameObject fxPrefab)
	{
		if (sourceObject && fxPrefab)
		{
			GameObject obj = Singleton<ParticleFactory>.Instance.GetParticleSystem(fxPrefab);
			obj.transform.position = sourceObject.position;
			Rigidbody rigidbodyObj = Utilities.GetComponentInParents<Rigidbody>(sourceObject);
			Vector3 dir = rigidbodyObj.velocity;
			// The effect faces opposite the horizontal travel. With no horizontal velocity the
			// rotation is left unchanged.
			dir.x = -dir.x;	// Reverse and point up
			dir.y = 0;
			dir.z = -dir.z;
			if (dir != Vector3.zero)
				obj.transform.rotation = Quaternion.LookRotation(dir);
			
			MatchPosition mp = obj.GetComponent<MatchPosition>();
			if (mp)
				mp.MatchTransform(sourceObject);
		}
	}
}
