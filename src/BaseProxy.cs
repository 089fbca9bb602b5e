using System.Collections;
using UnityEngine;

/// <summary>
/// A component that stands for an asset kept in an asset bundle: assetName names the asset inside
/// bundle bundleId. UpdateAsset fetches the bundle through AssetBundleManager, loads the asset as
/// a T and hands it to ProcessAsset. Subclasses keep their own Awake; this class uses none.
/// </summary>
public abstract class BaseProxy<T> : MonoBehaviour where T : Object
{
	public string assetName;
	public int bundleId = -1;

	/// <summary>
	/// With wait set, the coroutine ends only after ProcessAsset has ended; otherwise ProcessAsset
	/// runs on its own. With forceAsync set, the asset is handed over on the next frame at the
	/// earliest. A bundle that fails to load, or an asset missing from it, is logged and
	/// ProcessAsset is not called.
	/// </summary>
	protected IEnumerator UpdateAsset(bool wait, bool forceAsync)
	{
		bool done = false;
		T asset = null;
		string requested = assetName;
		string failure = null;
		Singleton<AssetBundleManager>.Instance.GetAssetBundle(bundleId, delegate(string error, AssetBundle ab, ThriftDataModel.AssetBundleDataModel dm)
		{
			failure = error;
			if (error == null)
			{
				asset = ab.Load(requested, typeof(T)) as T;
			}
			done = true;
		});
		if (forceAsync)
		{
			yield return null;
		}
		while (!done)
		{
			yield return null;
		}
		if (asset == null)
		{
			Log.Warning("{0}: asset {1} of bundle {2} not loaded: {3}", GetType().Name, requested, bundleId, failure ?? "not in the bundle");
			yield break;
		}
		if (wait)
		{
			yield return StartCoroutine(ProcessAsset(asset));
		}
		else
		{
			StartCoroutine(ProcessAsset(asset));
		}
	}

	protected abstract IEnumerator ProcessAsset(T asset);
}
