using UnityEngine;

public class RateUsPopupHelper
{
	/// <summary>
	/// Asks the player to rate the game once. Like the news popup, it counts as shown once it has
	/// been asked for.
	/// </summary>
	public static void ShowRateUsPopup()
	{
		if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.RateUsPopupShown))
		{
			return;
		}

		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.RateUsPopupShown, 1);
		PlayerPrefs.Save();

		PopupManager.Show(new PopupController.Model { scene = SceneRegistry.Scene.RateUs });
	}
}
