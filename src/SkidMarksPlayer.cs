/*
 * Estimates this object's motion from its position each frame, without a rigidbody: sideways speed
 * along x above sideThreshold, or forward acceleration along z above accelThreshold, starts a skid
 * unless the object is above height 0.1. A new skid spawns a skid-mark prefab under each skid
 * source with SelfDestruct off. After minSkidTime without a skid, or when marks are disabled or
 * the object leaves the ground, DetachSkidMarks frees each trail to the scene root to expire after
 * 2 seconds. Nothing runs while any skid source is inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkidMarksPlayer : MonoBehaviour
{
	public GameObject skidMarkPrefab;
	public List<GameObject> skidSources;
	
	private bool skidding;
	
	[HideInInspector]
	public bool enableSkidMarks = false;
	
	private float thisSkidTime = 0;
	public float minSkidTime = 0.25f;
	
	private Vector3 prevPosition;
	private float prevVelocity;
	public float sideThreshold = 3;
	public float accelThreshold = 1;
	
	void Start () 
	{
		skidding = false;
	}
	
	void Update () 
	{
		bool skid = false;
		bool forceEnd = false;
		
		// nothing to do while any skid source is hidden
		foreach(GameObject skidSource in skidSources)
		{
			// Returning here also skips the prevPosition update, so the first frame after
			// reactivation measures all movement made while hidden.
			if(!skidSource.activeInHierarchy)
			{
				return;
			}
		}
		
		if (enableSkidMarks)
		{
			Vector3 moved = transform.position - prevPosition;
			float forwardVelocity = moved.z / Time.deltaTime;
			// Example: a moved.z of 0.5 in 0.02 s is 25 per second; after 24, the acceleration is
			// (25 - 24) / 0.02 = 50.
			float accel = (forwardVelocity - prevVelocity) / Time.deltaTime;
			float sideVelocity = moved.x / Time.deltaTime;
			
			prevPosition = transform.position;
			prevVelocity = forwardVelocity;
			
			// sliding sideways faster than threshold
			if (Mathf.Abs(sideVelocity) > sideThreshold)
			{
				skid = true;
			}
			
			// acceleration is greater than threshold
			if (accel > accelThreshold)
			{
				skid = true;
			}
			
			// off the ground, so cancel and end skidding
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
					DetachSkidMarks();
					skidding = skid;
				}
				else
				{
					thisSkidTime += Time.deltaTime; 
				}
			}
		}
	}
	
	void DetachSkidMarks()
	{
		foreach(GameObject skidSource in skidSources)
		{
			TrailRenderer trailRenderer = skidSource.GetComponentInChildren<TrailRenderer>();
			if(trailRenderer != null)
			{
				trailRenderer.transform.parent = null;
				
				SelfDestruct sd = trailRenderer.GetComponent<SelfDestruct>();
				if(sd)
				{
					sd.enabled=true;
					sd.life = 2;
				}
			}
		}
	}
}
