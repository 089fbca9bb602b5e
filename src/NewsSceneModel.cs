/*
 * Popup model bound to the News scene that stores a URL and reports it as analytics info.
 */
using UnityEngine;

public class NewsSceneModel : PopupController.Model
{
	public string url;	

	public NewsSceneModel(string webUrl)
	{
		url = webUrl;
		scene = SceneRegistry.Scene.News;
	}

    override public string GetAnalyticsInfo()
    {
        return "url:" + url;
    }
}
