/*
 * Each frame while enabled, flags a skid when the rigidbody's velocity points more than
 * angleThreshold degrees off its facing or its speed rose by more than accelThreshold, unless this
 * object is above height 0.1. A new skid spawns a skid-mark prefab under each skid source with
 * SelfDestruct off. After minSkidTime without a skid, or when marks are disabled or the object
 * leaves the ground, each trail moves to the rigidbody's parent with SelfDestruct on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkidMarks : MonoBehaviour
{
	public GameObject skidMarkPrefab;
	public List<GameObject> skidSources;
	
	Rigidbody rb;
	
	private bool skidding;
	
	[HideInInspector]
	public bool enableSkidMarks = false;
	
	private float thisSkidTime = 0;
	public float minSkidTime = 0.25f;
	
	private float prevVelocity;
	public float angleThreshold = 3;
	public float accelThreshold = 1;

	
	void Awake () 
	{
		rb = rigidbody;
		if (rb == null)
		{
			rb = Utilities.GetComponentInParents<Rigidbody> (this.transform.parent);
		}
	}
	
	void Start () 
	{
		skidding = false;
	}
	
	void Update () 
	{
		bool skid = false;
		bool forceEnd = false;
		
		if (enableSkidMarks)
		{
			// rigidbody velocity vs. where rgdby is facing
			if(rb.velocity != Vector3.zero)
			{
				// Zero velocity is skipped above because LookRotation has no direction for a zero
				// vector; for example, moving 45 degrees off the facing gives 45, above the
				// default 3.
				float angle = Quaternion.Angle(
					Quaternion.LookRotation(rb.velocity), 
					Quaternion.LookRotation(rb.transform.forward));
				
				if (angle > angleThreshold)
				{
					skid = true;
				}
			}
			
			float currentVelocity = rb.velocity.magnitude;
			
			// acceleration is greater than threshold
			float accel = currentVelocity - prevVelocity;
			// Per-frame change, not divided by time: speed 10 then 11.5 gives 1.5, above the
			// default 1.
			if(accel > accelThreshold)
			{
				skid = true;
			}
			
			prevVelocity = currentVelocity;
			
			// rgdby is off the ground, so cancel and end skidding
			if (transform.position.y > 0.1f)
			{
				skid = false;
				forceEnd = true;
			}
		}
		
		if(skid)
		{
			if(!skidding)
			{
				// skidding has started
				foreach(GameObject skidSource in skidSources)
				{
					GameObject newSkidSource = Object.Instantiate(skidMarkPrefab) as GameObject;
					newSkidSource.transform.parent = skidSource.transform;
					newSkidSource.transform.localPosition = Vector3.zero;
					newSkidSource.transform.rotation = Quaternion.identity;
					
					SelfDestruct sd = newSkidSource.GetComponent<SelfDestruct>();
					if(sd)
					{
						sd.enabled=false;
					}
				}
				
				skidding = skid;
			}
		}
		else
		{
			if(skidding)
			{
				if(!enableSkidMarks || forceEnd || thisSkidTime > minSkidTime)
				{
					//skidding has ended
					thisSkidTime = 0;
					foreach(GameObject skidSource in skidSources)
					{
						TrailRenderer trailRenderer = skidSource.GetComponentInChildren<TrailRenderer>();
						if(trailRenderer != null)
						{
							// Trails are moved to the rigidbody's parent so they stay on the road,
							// then removed by their own timers.
							trailRenderer.transform.parent = rb.transform.parent;
							
							SelfDestruct sd = trailRenderer.GetComponent<SelfDestruct>();
							if(sd)
							{
								sd.enabled=true;
							}
						}
					}
					skidding = skid;
				}
				else
				{
					// Counts only frames with no skid while still skidding, and is not reset if a
					// skid resumes, so short gaps add up.
					thisSkidTime += Time.deltaTime; 
				}
			}
		}
	}
}
