/*
 * An NGUI widget that places a native web view over its own screen rectangle. The view is created
 * on start in play mode, loads defaultUrl if it is set, and is repositioned through onChange. Its
 * visibility follows transitions and disabling.
 */
using UnityEngine;

public class WebView_NGUI : UIWidget
{
	public string defaultUrl;
	
	private WebViewObject webView;
	
	public bool slowDownUnity = true;
	public int slowFramerate = 15;
	private int savedFramerate = 60;
	
	public WebViewObject WebView { get { Create(); return this.webView; } }
	
	private bool viewVisible;
	public bool ViewVisible {
		get {
			return viewVisible;
		}
		set {
			// Repeated assignments return early, so the saved frame rate is never overwritten with
			// the lowered one.
			if (viewVisible == value)
				return;

			this.viewVisible = value;

			// While visible, Unity's frame rate drops to slowFramerate (15 by default). Showing
			// saves the rate it lowers, and hiding restores it.
			if (slowDownUnity)
			{
				if (value)
					savedFramerate = Application.targetFrameRate;
				Application.targetFrameRate = value ? slowFramerate : savedFramerate;
			}
			
			if (this.webView == null)
				return;

			this.webView.SetVisibility(this.viewVisible);

			if (this.viewVisible)
			{
				DimensionsChanged();
			}
		}
	}

	protected override void OnStart()
	{
		base.OnStart();
		Create();
	}
	
	private void Create()
	{
		if (this.webView != null)
			return;
		
		if (!Application.isPlaying)
			return;

			this.webView = WVOFactory.getWebViewObject();
			// A view already marked visible (e.g. by a transition-in) is shown at once.
			this.webView.SetVisibility(this.viewVisible);
			this.webView.transform.parent = transform;
			// If the view was already marked visible, the setter returns early, which is why
			// DimensionsChanged is also called below.
			this.ViewVisible = true;

		DimensionsChanged();
		
		if (!string.IsNullOrEmpty(this.defaultUrl))
		{
			this.webView.RequestURL(this.defaultUrl);
		}
		
		this.onChange = DimensionsChanged;
	}
	
	void OnEndTransitionIn()
	{
		this.ViewVisible = true;
	}

	void OnBeginTransitionOut()
	{
		this.ViewVisible = false;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.ViewVisible = false;
	}

	void DimensionsChanged()
	{
		if (this.webView == null) return;
		if (!this.viewVisible) return;
		
		var cam = NGUITools.FindCameraForLayer(this.gameObject.layer);
		
		if (cam == null) return;
		
		// NGUI orders worldCorners bottom-left, top-left, top-right, bottom-right, so indices 1
		// and 3 are the top-left and bottom-right corners.
		var corners = worldCorners;
		for (var i = 0; i < 4; i++)
		{
			corners[i] = cam.WorldToScreenPoint(corners[i]);
		}

		int w = Screen.width, h = Screen.height;

		Log.Debug("DimensionsChanged {0} {1} {2} {3}",
		          (int) corners[1].x, h - (int) corners[1].y, w - (int) corners[3].x, (int) corners[3].y);

		// The offsets are insets from each screen edge. On a 1280x720 screen, corners at (100,620)
		// and (1180,100) give left 100, top 720-620=100, right 1280-1180=100 and bottom 100.
		this.webView.SetOffset((int) corners[1].x, h - (int) corners[1].y, w - (int) corners[3].x, (int) corners[3].y);
	}

	public void SetUrl(string Url)
	{
		this.defaultUrl = Url;
		
		// Until the view exists, the URL is only stored, and Create loads it later.
		if (this.webView != null)
			this.webView.RequestURL(Url);
	}
}
