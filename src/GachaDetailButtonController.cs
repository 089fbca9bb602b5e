/*
 * Opens a single gacha detail web view and fills a child UITexture with a gacha image. The web
 * view is instantiated from a prefab under the scene object named WebViewParent. Its GameObject is
 * kept in a static field, so IsWebViewOpen answers for all instances. ShowImage uses a given
 * texture directly. Otherwise it loads the gacha's asset through a fresh copy of masterProxy and
 * passes the copy to AfterAssetLoaded, which shows the thumbnail and destroys the copy.
 */
using System;
using System.Collections;
using ThriftDataModel;
using UnityEngine;
using Object = UnityEngine.Object;

public class GachaDetailButtonController : MonoBehaviour
{
	public GameObject webViewPrefab;

	public string Url;

	public TweenAlpha loadingIcon;

	public PrefabProxy masterProxy;

	private static GameObject webViewObject;

	private GameObject webViewParent;

	private UITexture gachaImageHolder;

	private void Start()
	{
		webViewParent = GameObject.Find("WebViewParent");
		// Each instance's Start clears the shared static reference.
		webViewObject = null;
	}

	public void OnButtonClick()
	{
		// A new web view opens only when none is tracked and no popup is showing.
		if (webViewObject == null && PopupManager.PopupCount <= 0)
		{
			webViewObject = CreateWebView(webViewPrefab);
		}
	}

	private GameObject CreateWebView(GameObject prefab)
	{
		GameObject gameObject = (GameObject)Object.Instantiate(prefab);
		gameObject.transform.parent = webViewParent.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		SetWebViewUrl(gameObject.GetComponentInChildren<WebView_NGUI>(), Url);
		return gameObject;
	}

	private void SetWebViewUrl(WebView_NGUI webView, string Url)
	{
		if (webView != null)
		{
			webView.SetUrl(Url);
		}
	}

	/// <summary>
	/// Unity's == on a destroyed GameObject yields true, so this turns false once the web view
	/// destroys itself.
	/// </summary>
	public static bool IsWebViewOpen()
	{
		return webViewObject != null;
	}

	public void ShowImage(Texture texture, Gacha gacha = null)
	{
		gachaImageHolder = GetComponentInChildren<UITexture>();
		if (texture != null)
		{
			gachaImageHolder.mainTexture = texture;
			loadingIcon.gameObject.SetActive(false);
		}
		else if (gacha != null && masterProxy != null)
		{
			StartCoroutine(LoadAsset(gacha.Asset, Singleton<DataModelManager>.Instance.DataModel.GetGachaBundleId(gacha), AfterAssetLoaded, gachaImageHolder));
		}
	}

	private IEnumerator LoadAsset(string asset, int bundleId, Action<PrefabProxy, UITexture> cb, UITexture gachaImageHolder)
	{
		GameObject tmp = (GameObject)Object.Instantiate(masterProxy.gameObject);
		PrefabProxy proxy = tmp.GetComponent<PrefabProxy>();
		yield return StartCoroutine(proxy.ChangeAssetCoroutine(asset, bundleId, null, false));
		if (cb != null)
		{
			cb(proxy, gachaImageHolder);
		}
	}

	private void AfterAssetLoaded(PrefabProxy proxy, UITexture imageHolder)
	{
		GameObject gameObject = proxy.Prefab;
		if (gameObject != null)
		{
			Texture thumbnail = gameObject.GetComponent<ThumbnailHolder>().thumbnail;
			loadingIcon.gameObject.SetActive(false);
			imageHolder.mainTexture = thumbnail;
		}
		else
		{
			Debug.LogWarning("Scene Gacha Offer: can not load asset from asset bundle");
		}
		// The temporary proxy copy is destroyed whether or not the prefab loaded.
		Object.Destroy(proxy.gameObject);
	}
}
