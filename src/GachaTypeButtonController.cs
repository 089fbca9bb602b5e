/*
 * Loads a gacha's thumbnail into a child UITexture and opens the store offer scene for its type.
 * ShowImage starts a coroutine that instantiates a copy of masterProxy and waits for it to load
 * the gacha asset from its bundle. It then passes the copy to AfterAssetLoaded, which sets the
 * thumbnail texture, hides the loading icon and destroys the copy. OnGetButtonClick reads the
 * holder that ShowImage located, so ShowImage must run first.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GachaTypeButtonController : MonoBehaviour
{
	public int gachaTypeId;
	public TweenAlpha loadingIcon;
	public PrefabProxy masterProxy;
	private UITexture gachaImageHolder;

	public void ShowImage(ThriftDataModel.Gacha gacha)
	{
		gachaImageHolder = this.GetComponentInChildren<UITexture>();
		StartCoroutine(LoadAsset(gacha.Asset, DataModelManager.Instance.DataModel.GetGachaBundleId(gacha), AfterAssetLoaded, gachaImageHolder));
	}
	private IEnumerator LoadAsset(string asset, int bundleId, System.Action<PrefabProxy, UITexture> cb, UITexture gachaImageHolder)
	{
		GameObject tmp = (GameObject)Instantiate(masterProxy.gameObject);
		PrefabProxy proxy = tmp.GetComponent<PrefabProxy>();
		yield return StartCoroutine(proxy.ChangeAssetCoroutine(asset, bundleId));
		if (cb != null)
		{
			cb(proxy, gachaImageHolder);
        }
	}

	// update the image after asset bundle loaded
	private void AfterAssetLoaded(PrefabProxy proxy, UITexture imageHolder)
	{
		GameObject gachaImage = proxy.Prefab;
		if (gachaImage != null)
		{
			Texture image = gachaImage.GetComponent<ThumbnailHolder>().thumbnail;
			loadingIcon.gameObject.SetActive(false);
			imageHolder.mainTexture = image;
		}
		else
		{
			Debug.LogWarning("Scene Gacha: can not load asset from asset bundle");
		}
		// The temporary proxy copy is destroyed whether or not its prefab loaded.
		Destroy(proxy.gameObject);
	}


	public void OnGetButtonClick()
	{
		StoreGachaOfferSceneModel model = new StoreGachaOfferSceneModel();
		GameObject.Find("Scroller").SetActive(false);
		model.gachaTypeId = gachaTypeId;
		model.gachaTypeImage = gachaImageHolder.mainTexture;
		SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.StoreGachaOffer, model, true); // StoreGachaOfferScene
	}
}
