/// <summary>
/// The retry popup shown when the game cannot reach its server or download its data; the
/// connection is tried again once the player closes it.
/// </summary>
public class AssetBundleDownloadError : Singleton<AssetBundleDownloadError>
{
	/// <summary>
	/// True from ShowAssetBundleDownloadErrorPopup until the player presses the popup's button.
	/// </summary>
	public bool showingErrorPopup;

	public void ShowAssetBundleDownloadErrorPopup()
	{
		showingErrorPopup = true;
		PopupManager.Show(StandardPopupDataModel.NetworkError(delegate
		{
			showingErrorPopup = false;
		}));
	}
}
