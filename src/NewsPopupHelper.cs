/*
 * Shows a popup for the first News entry only when its Version differs from the one stored in
 * PlayerPrefs. It saves the new version before showing, so the same version is not shown twice in
 * a row. Missing or empty news only logs a warning.
 */
using System;
using UnityEngine;
using ThriftDataModel;


public class NewsPopupHelper
{
	public static void ShowNewsPopup ()
	{
        if (Singleton<DataModelManager>.Instance.DataModel.News == null || Singleton<DataModelManager>.Instance.DataModel.News.Count == 0)
        {
            Debug.LogWarning(" News Data Loading Failed.");
            return;
        }

        int version = 0;
        // The News list is known to be non-empty here, as checked above.
        News news = Singleton<DataModelManager>.Instance.DataModel.News[0];
        
        // With no stored key, the popup always shows.
        if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.NewsVersion))
        {
            version = PlayerPrefs.GetInt(Constants.PlayerPrefKeys.NewsVersion);
            if (news.Version == version)
            {
                return;
            }
        }

        PlayerPrefs.SetInt(Constants.PlayerPrefKeys.NewsVersion, news.Version);
        PlayerPrefs.Save();

		NewsSceneModel model = new NewsSceneModel (news.LinkUrl);
		PopupManager.Show (model);
	}
}
