/*
 * Popup model for WebViewPopupScene holding a URL and a title, with a default title when none is
 * passed.
 */
using UnityEngine;

public class WebviewPopupSceneModel : PopupController.Model
{
	public string url;	
	public string title;

	public WebviewPopupSceneModel(string webUrl, string title = "도움말")
	{
        this.url = webUrl;
        this.title = title;
		scene = SceneRegistry.Scene.WebViewPopupScene;
	}

    override public string GetAnalyticsInfo()
    {
        // For example, yields url:X title:Y.
        return "url:" + url + " title:" + title;
    }
}
