/*
 * Keeps a hidden clone of a loaded prefab under this object as a template and hands out active
 * copies of it. ChangeAsset clears the template and the ready flag, then either takes a debug
 * prefab directly or loads the named bundle asset, after which ProcessAsset builds the template.
 * Callers can yield on WaitForLoad until ready is set, then call Instantiate.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The asset instance proxy holds template asset object which is used for instantiations.
/// </summary>

[RequireComponent(typeof(PrefabInflator))]
public class InstanceProxy : BaseProxy<GameObject>
{
	protected GameObject		template;
	protected PrefabInflator	inflator;
	protected bool 				ready = false;
	
	public InstanceProxy()
	{
	}
			
	public void ChangeAsset(string assetName, int bundleId, Transform debugPrefab = null)
	{
        StartCoroutine(ChangeAssetCoroutine(assetName, bundleId, debugPrefab));
	}
    
	public IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, Transform debugPrefab)
    {
		this.assetName = assetName;
		this.bundleId = bundleId;
		
		template = null;
		ready = false;
		
		if (debugPrefab != null)
		{
			// Waits one frame before accepting the debug prefab, so it becomes ready a frame after
			// the call rather than at once.
			yield return 0;

			template = debugPrefab.gameObject;
			ready = true;			
		}
		else if (assetName != null && bundleId != -1)
		{
			yield return StartCoroutine(UpdateAsset(true, false));
		}
		else
		{
			// Nothing to load, so nothing to wait for.
			ready = true;
		}
	}
	
	public IEnumerator WaitForLoad()
	{
		while (!ready)
		{
			yield return 0;
		}
	}
	
	public GameObject Instantiate()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null.
		if (this == null)
		{
			// Extremely unlikely, but the script could have been unloaded while waiting for data to flow in.
			return null;
		}
		if (template == null)
		{
			return null;
		}
		
		GameObject instance = Instantiate(template) as GameObject;
		
		inflator.Inflate(instance);
		
		transform.MakeChild(instance.transform);
		
		return instance;
	}
	
	public void DestroyChildren()
	{
		Transform instanceTransform = transform;
		
		int i = 0;
		// The index only advances past the template; every other child is detached first, which
		// drops childCount, so index i already points at the next child.
		while(i < instanceTransform.childCount)
		{
			Transform child = instanceTransform.GetChild(i);
			if(template != null && child.gameObject == template.gameObject)
			{
				++i;
				continue;
			}
			
			child.parent = null;
			Destroy (child.gameObject);
		}
	}
	
	private void Awake()
	{
		inflator = GetComponent<PrefabInflator>();
	}
	
	protected override IEnumerator ProcessAsset(GameObject asset)
	{
		// The clone is kept inactive and renamed "(Template)" so that DestroyChildren skips it and
		// copies come from it.
		template = Instantiate(asset) as GameObject;
		
		transform.MakeChild(template.transform);
		
		template.SetActive(false);
		template.name = template.name.Replace("(Clone)", "(Template)");
		
		ready = true;
		yield break;
	}
}
