using UnityEngine;

public class RateUsPopupHelper
{
	/// <summary>
	/// Stars the player must have earned before being asked.
	/// </summary>
	private const int starsBeforeAsking = 10;

	/// <summary>
	/// Asks the player to rate the game once, after some play. Like the news popup, it counts as
	/// shown once it has been asked for.
	/// </summary>
	public static void ShowRateUsPopup()
	{
		if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.RateUsPopupShown)
			|| Singleton<UserProfileManager>.Instance.UserProfile.TotalStarsEarned() < starsBeforeAsking)
		{
			return;
		}

		PlayerPrefs.SetInt(Constants.PlayerPrefKeys.RateUsPopupShown, 1);
		PlayerPrefs.Save();

		PopupManager.Show(new PopupController.Model { scene = SceneRegistry.Scene.RateUs });
	}
}
