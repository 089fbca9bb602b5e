/*
 * Destroys its own GameObject on button click, closing the gacha detail web view.
 */
using UnityEngine;

public class GachaDetailWebViewController : MonoBehaviour
{
	public GameObject closeButton;

	private WebView_NGUI webView;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnButtonClick()
	{
		Object.Destroy(base.transform.gameObject);
	}
}
