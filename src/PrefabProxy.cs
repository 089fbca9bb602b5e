using System.Collections;
using UnityEngine;

/// <summary>
/// Loads a prefab from an asset bundle and places one instance of it under this object, at the
/// local origin. Prefab is that instance, or null while loading or when loading failed.
/// </summary>
public class PrefabProxy : BaseProxy<GameObject>
{
	/// <summary>
	/// The instance starts inactive.
	/// </summary>
	public bool deactiveAllAtInstantiation = false;
	/// <summary>
	/// Every object below the instance starts inactive; the instance itself stays active.
	/// </summary>
	public bool deactiveChildrenAtInstantiation = false;

	protected GameObject prefab;

	public GameObject Prefab
	{
		get { return prefab; }
	}

	/// <summary>
	/// A debugPrefab is instantiated instead of the bundle's asset. The previous instance is left
	/// where it is: callers that replace it destroy it themselves.
	/// </summary>
	public IEnumerator ChangeAssetCoroutine(string assetName, int bundleId, Transform debugPrefab = null, bool forceAsync = false)
	{
		this.assetName = assetName;
		this.bundleId = bundleId;
		prefab = null;

		if (debugPrefab != null)
		{
			yield return StartCoroutine(ProcessAsset(debugPrefab.gameObject));
		}
		else if (assetName != null && bundleId != -1)
		{
			yield return StartCoroutine(UpdateAsset(true, forceAsync));
		}
	}

	protected override IEnumerator ProcessAsset(GameObject asset)
	{
		GameObject instance = Instantiate(asset) as GameObject;
		transform.MakeChild(instance.transform);
		if (deactiveAllAtInstantiation)
		{
			instance.SetActive(false);
		}
		if (deactiveChildrenAtInstantiation)
		{
			instance.SetChildrenActiveRecursively(false);
		}
		prefab = instance;
		// The instance's Start runs in the next frame, before the caller goes on.
		yield return null;
	}
}
