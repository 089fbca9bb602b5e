/*
 * A missile that first glides from the weapon hook sideways and upward into a target's lane,
 * carried along z at the shooter's speed. It then becomes a physics body that accelerates toward
 * negative z.
 */
using UnityEngine;

public class LaneMissile : Projectile
{
	public ParticleSystem particlesDrop;
	public ParticleSystem particlesFire;
	public float height = 1.0f;
	public float dropTime = 1.0f;
	public float acceleration = 0.5f;
	
	private Place startPlace;
	private float targetX;
	private MissilePhase phase;
	private float velocityZ;
	
	public void Awake()
	{
		phase = MissilePhase.Drop;
		rigidbody.isKinematic = true;
		particlesFire.Pause();
	}
	
	public override void Fire(Transform weaponHookTransform, Actor targetActor, bool maskX)
	{
		startPlace = new Place(weaponHookTransform.position, weaponHookTransform.rotation);
		transform.position = weaponHookTransform.position;
		velocityZ = gun.GetVelocity().z;
		transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		// Requires a target actor; its x fixes the lane used during the glide.
		targetX = targetActor.transform.position.x;
	}
	
	private void FixedUpdate()
	{
		switch (phase)
		{
		case MissilePhase.Drop:
			if (age < dropTime)
			{
				// A linear blend by age: at 0.5 s of a 1 s drop, x and y are halfway between the
				// start and the target lane and height.
				float factor = age / dropTime;
				transform.position = new Vector3(targetX * factor + startPlace.position.x * (1f - factor), height * factor + startPlace.position.y * (1f - factor), transform.position.z + velocityZ * Time.fixedDeltaTime);
			}
			else
			{
				phase = MissilePhase.Fire;
				transform.position = new Vector3(targetX, height, transform.position.z);
				rigidbody.isKinematic = false;
				Vector3 addForce = Vector3.forward * velocityZ;
				rigidbody.AddForce(addForce, ForceMode.VelocityChange);
				
				particlesDrop.Pause();
				particlesDrop.Clear();
				particlesFire.Play();
			}
			break;
		case MissilePhase.Fire:
			// Adds acceleration per second toward negative z until the z velocity reaches -speed,
			// e.g. 0.5 gives 0.01 per 0.02 s step.
			if (rigidbody.velocity.z > -speed)
			{
				Vector3 velocity = Vector3.forward * -acceleration * Time.fixedDeltaTime;
				rigidbody.AddForce(velocity, ForceMode.VelocityChange);
			}
			break;
		}
	}
}
