// Stand-in for the native web view plugin (WebViewObject, WVOFactory): keeps the URL, visibility and offsets; nothing is shown.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public bool visibility;
	public int left, top, right, bottom;

	public void RequestURL(string url)
	{
		this.url = url;
	}

	public void SetVisibility(bool visibility)
	{
		this.visibility = visibility;
	}

	public void SetOffset(int left, int top, int right, int bottom)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}
}

public static class WVOFactory
{
	public static WebViewObject getWebViewObject()
	{
		return new GameObject("WebViewObject").AddComponent<WebViewObject>();
	}
}
