using System.Collections;
using UnityEngine;

/// <summary>
/// Last panel of the results screen: counts up the XP the mission gave, then shows the current
/// character's name, level, tier and XP bar (the profile already holds the new XP by then).
/// </summary>
public class ExperiencePanel : ResultsPanel
{
	public UILabel xpGainedLabel;
	public CharacterNameXpController characterStats;
	public GameObject levelUpObject;
	public float countTime = 1.0f;

	public override IEnumerator DoPostScrollAnimations()
	{
		int xpGained = serverResponse.XpGained;

		// For example, 300 XP over 1 second shows +150 XP half way.
		for (float t = 0; t < countTime; t += Time.deltaTime)
		{
			xpGainedLabel.text = "+" + ((int)(xpGained * t / countTime)).ToString("N0") + " XP";
			yield return null;
		}
		xpGainedLabel.text = "+" + xpGained.ToString("N0") + " XP";

		characterStats.UpdateStats(Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter);

		levelUpObject.SetActive(serverResponse.LevelUp);
	}
}
