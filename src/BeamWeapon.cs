/*
 * Keeps a pooled beam attached to a weapon hook. Each physics step it raycasts from the hook to
 * size the beam, place an impact marker and damage the player over time. Fire attaches the beam
 * once; StopAttacking or Release returns it to the pool and clears the hook, so the next Fire
 * reattaches it.
 */
using UnityEngine;
using static Constants;

public class BeamWeapon : Projectile
{
	public GameObject beamObject;
	public GameObject impactObject;
	public float maxBeamLength = 150;
	
	private Transform hookTransform;
	
	public override void Fire(Transform weaponHookTransform, Actor targetActor, bool maskX)
	{
		// Only the first Fire after a release reparents the beam and zeroes its local pose; later
		// calls while it is attached are ignored.
		if (hookTransform == null)
		{
			hookTransform = weaponHookTransform;
			transform.parent = hookTransform;
			transform.rotation = hookTransform.rotation;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
		}
	}
	
	private void FixedUpdate()
	{
		if (hookTransform != null)
		{
			Vector3 rayOrigin = new Vector3(hookTransform.position.x, hookTransform.position.y, hookTransform.position.z);
			if (impactObject != null)
				impactObject.SetActive(false);
			RaycastHit hit;
			Debug.DrawRay(rayOrigin, Vector3.back * maxBeamLength, Color.red, Time.deltaTime, true);
			float beamLength = maxBeamLength;
			if (Physics.Raycast(rayOrigin, transform.forward, out hit, maxBeamLength, LayerMasks.Player | LayerMasks.Enemy | LayerMasks.Obstacle | LayerMasks.ObstacleTumble))
			{
				if (impactObject != null)
					impactObject.SetActive(true);
				beamLength = hit.distance;
				if (hit.transform.gameObject.layer == Layers.Player)
				{
					float temp = damage.damageAmount;
					// Scales per-second damage down to one physics step, e.g. 30 with a 0.02 s
					// step deals 0.6. The value is then restored so the pooled projectile keeps
					// its base damage.
					damage.damageAmount *= Time.fixedDeltaTime;
					PlayerController.instance.TakeDamage(damage, this.gameObject, null);
					damage.damageAmount = temp;
					if (impactObject != null)
					{
						impactObject.transform.localScale = new Vector3(1f, 1f, 1f);
					}
				}
				else
				{
					if (impactObject != null)
					{
						impactObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
					}
				}
			}
			// Adding minus the current z plus beamLength sets the z scale to exactly beamLength,
			// e.g. a hit at 40 gives a z scale of 40.
			beamObject.transform.localScale += new Vector3(0, 0, -beamObject.transform.localScale.z + beamLength);
			
			if (sourceWeapon)
			{
				if (!sourceWeapon.enabled || !sourceWeapon.IsAttacking())
				{
					StopAttacking();
				}
			}
		}
	}

	public void StopAttacking()
	{
		Singleton<ProjectileGenerator>.Instance.ReleaseProjectile(this);
		hookTransform = null;
	}
	
	public override void Release()
	{
		base.Release();
		hookTransform = null;
	}
	
	private void OnCollisionEnter(Collision collision) {}
}
