using System.Collections;
using UnityEngine;

/// <summary>
/// Shows an item's thumbnail in the UITexture on this object. The thumbnail is the ThumbnailHolder
/// texture of a prefab kept in an asset bundle.
/// </summary>
public class ItemIcon : BaseProxy<GameObject>
{
	/// <summary>
	/// Set when the last setIcon has finished, whether or not a texture was found.
	/// </summary>
	public bool loadingCompleted = false;

	public void setIcon(string assetName, int bundleId)
	{
		this.assetName = assetName;
		this.bundleId = bundleId;
		loadingCompleted = false;
		StartCoroutine(SetIconCoroutine());
	}

	private IEnumerator SetIconCoroutine()
	{
		yield return StartCoroutine(UpdateAsset(true, false));
		loadingCompleted = true;
	}

	protected override IEnumerator ProcessAsset(GameObject asset)
	{
		ThumbnailHolder holder = asset.GetComponent<ThumbnailHolder>();
		if (holder != null)
		{
			GetComponent<UITexture>().mainTexture = holder.thumbnail;
		}
		yield break;
	}
}
