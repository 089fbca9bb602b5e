using UnityEngine;

/// <summary>
/// A main menu promo button: shows its text and opens its link on click. A button without a link
/// opens the promo popup.
/// </summary>
public class PromoButtonController : MonoBehaviour
{
	public UILabel label;

	private string linkUrl;

	public void Setup(string title, int index, string displayName, string linkUrl)
	{
		this.linkUrl = linkUrl;
		label.text = displayName;
	}

	void OnClick()
	{
		if (string.IsNullOrEmpty(linkUrl))
		{
			PopupManager.Show(new PopupController.Model { scene = SceneRegistry.Scene.PromoPopup });
		}
		else
		{
			Application.OpenURL(linkUrl);
		}
	}
}
