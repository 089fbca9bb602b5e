using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class WeightedObject
{
	public GameObject gameObject;
    public float weight;
    public float penaltyCount;
    public float penaltyTimer;
    public float penaltyDecayTime;
    public float originalWeight;
}

public class Utilities : MonoBehaviour 
{
	// Reparent a transform and reset its local scale, position and rotation.
	public static void ReparentTransformWRT(Transform parentObj, Transform childObj)
	{
		childObj.parent = parentObj;
		childObj.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		childObj.localPosition = Vector3.zero;
		childObj.localRotation = Quaternion.identity;
	}
	
	public static int NextCircularIndex(int currIndex, int offset, int length)
	{
		// The modulo keeps a large negative offset within one wrap, so a single += length is
		// enough: index 1, offset -7, length 5 gives offset -2, index -1, then 4.
		offset = offset % length;
		currIndex += offset;
		
		if(currIndex < 0)
		{
			currIndex += length;
		}
		
		// Length must be nonzero or the modulo throws.
		return currIndex % length;
	}	
	
	/*
	 * Given a list of objects, return those that have every tag specified in Tags.  Assumes components have a GetTags implementation
	 */
	public static List<GameObject> GetObjectsWithTags<T,U>(List<GameObject> objects, List<T> tags)  where U:Component, ITaggable<T> where T:struct
	{
		List<GameObject> validObjects = new List<GameObject>();
		for(int i=0; i<objects.Count; i++)
		{
			GameObject gameObject = objects[i];
			// Every object must carry a U component; a missing one throws on GetTags.
			U component = gameObject.GetComponent<U>();
			
			List<T> componentTags = component.GetTags();
			
			int i_tag;
			int i_componentTag;
			
			//Go through each of the input tags
			for(i_tag=0; i_tag<tags.Count; i_tag++)
			{
				//Look for it in this component tags, 
				for(i_componentTag=0; i_componentTag<componentTags.Count; i_componentTag++)
				{
					if(tags[i_tag].Equals(componentTags[i_componentTag]))
					{
						break;
					}
				}
				
				//If it's not there, kick this object out.  If it is there, maintain it in the valid objects
				if(i_componentTag >= componentTags.Count)
				{
					break;
				}
			}
			
			//we found all the tags.  this component is valid.
			if (i_tag >= tags.Count)
			{
				validObjects.Add(objects[i]);
			}
		}
		return validObjects;
	}
	
	/*
	 * In a multicast delegate, catch each of the exceptions thrown from the delegates and keep executing the delegates.
	 */
	public static void SafelyExecuteMultiCastDelegateUsingReflection(System.Delegate delegates, params object[] inputParams)
	{
		if(delegates == null)
			return;
		
		//Invoke each one, executing all the delegates even if some of them throw warnings
		System.Delegate[] delegateCallbacks = delegates.GetInvocationList();
		foreach (System.Delegate single in delegateCallbacks)
		{
			try
			{
				// DynamicInvoke wraps a thrown exception, so the logged exception is the wrapper
				// holding the delegate's own.
				single.DynamicInvoke(inputParams);
			} 
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
	
	/*
	 * Similar to GetObjectsWithTags, but operates on objects which have a weight assigned to them.  Keeps those whose tags are all in the given tags.
	 */
    public static List<WeightedObject> GetWeightedObjectsWithTags<T, U>(List<WeightedObject> objects, List<T> tags) where U : Component, ITaggable<T> where T : struct
    {
        List<WeightedObject> validObjects = new List<WeightedObject>();
        for (int i = 0; i < objects.Count; i++)
        {
            GameObject gameObject = objects[i].gameObject;
            if (gameObject == null) {
                Debug.LogError("Object at index " + i + " is null!");
                Debug.Break();
            }

            U component = gameObject.GetComponent<U>();
            if (component == null) {
                Debug.LogError("Could not find component " + typeof(U) + " in object " + gameObject.name);
                Debug.Break();
            }

            List<T> componentTags = component.GetTags();

            bool validObject = true;
            for (int j = 0; j < componentTags.Count; j++)
            {
                // The test is the reverse of GetObjectsWithTags: every tag on the object must be
                // among the given tags, so an object with no tags always passes.
                if (!tags.Contains(componentTags[j]))
                {
                    validObject = false;
                    break;
                }
            }

            if (validObject)
            {
                validObjects.Add(objects[i]);
            }
        }
        return validObjects;
    }
	
	/*
	 * Returns a randomly object from a passed in list of weighted objects, based on those weights
	 */
	public static WeightedObject GetRandomWeightedObject(List<WeightedObject> objects)
	{
		// Get the total weighting
		float totalWeightedness = 0.0f;
		
		//Sum up total weighting
		for(int i=0; i<objects.Count; i++)
		{
			totalWeightedness += objects[i].weight;
		}

		//take a random amount
		float random = UnityEngine.Random.Range(0.0f, totalWeightedness);

		//pick an object based on its weighting and how much "random" is left
		for(int i=0; i<objects.Count; i++)
		{
			random -= objects[i].weight;
			if(random <= 0.0f)
			{
				return objects[i];
			}
		}
		
		//this shouldn't happen because of rounding errors
		return objects[objects.Count-1];
	}
	
	public static T GetComponentInParents<T>(Transform toUse) where T:Component
	{
		// Starts with toUse itself, then climbs toward the root; returns null if no ancestor has
		// T.
		T thisTypeObject = toUse.GetComponent<T>();

		while (thisTypeObject == null && toUse.parent != null)
		{
			toUse = toUse.parent;
			thisTypeObject = toUse.GetComponent<T>();
		}
		return thisTypeObject;
	}	
}
