using UnityEngine;
using ThriftProtocol;
using ThriftDataModel;
using System;

////////////////////////////////////////////////////////////////////////////
// This controller contains all the UI elements and updates for displaying
// the character's name, level, tier, xp and progress bars. It will also
// check if xp additions will cause the character to level up or not.
////////////////////////////////////////////////////////////////////////////

public class CharacterNameXpController : MonoBehaviour
{
	public UILabel 	characterName;
	public UILabel 	characterXp;
	public UILabel 	characterLevel;
	public UILabel 	characterTier;
	public UISprite currentExp;
	public UISprite maxExp;

	////////////////////////////////////////////////////////////////////////
	// This function will cycle through all the possible variables needed
	// to show updated xp progress and any levels. It's a heavily math based
	// function, taking into account for level up conditions for additional xp
	////////////////////////////////////////////////////////////////////////
	public void UpdateStats(ThriftProtocol.Character currCharacter, int xpAdd = 0)
	{
		DataModel dm = DataModelManager.Instance.DataModel;
		// With xpAdd 0 the panel shows the current state. levelDelta counts the levels the added
		// XP would gain.
		int endXp = currCharacter.Xp + xpAdd;
		int endLevel = dm.GetLevelForXp(endXp);
		int actualXpGained = endXp - currCharacter.Xp;
		int levelDelta = endLevel - currCharacter.Level;

		//reset names
		characterName.text = dm.Characters[currCharacter.DefinitionId].CharacterName;
		characterLevel.text = "LV. " + endLevel;
		// The tier is shown 1-based: EvoCount 0 displays as tier 1.
		characterTier.text = "등급 " + (currCharacter.EvoCount + 1);


		//if this has an evolution process afterwards
		CharacterLevelEvolution nextStep = PlayerInventory.GetNextCharacterEvolution(currCharacter);
		// With no further evolution step, the character is treated as fully maxed and the bar is
		// full.
		if (nextStep != null)
		{
			// At or past MaxLevel, more XP needs an evolution first, so the bar is shown full.
			if (endLevel < currCharacter.MaxLevel)
			{
				// Remaining XP is clamped at 0 and formatted with separators. For example, 500
				// required and 320 earned shows 180.
				characterXp.text = Math.Max(0, PlayerInventory.GetLevelXpRequired(currCharacter, dm, levelDelta) - PlayerInventory.GetLevelXp(currCharacter, dm, levelDelta, actualXpGained)).ToString("N0") + " XP 획득 시 LV." + (endLevel + 1);
				// Bar width is the normalized progress times the full width. For example, 0.5 *
				// 300 gives 150.
				currentExp.width = (int)(PlayerInventory.GetNormalizedCurrentLevelXp(currCharacter, dm, levelDelta, actualXpGained) * maxExp.width);
			}
			else
			{
				characterXp.text = "업그레이드 필요!";
				currentExp.width = maxExp.width;
			}
		}
		else
		{
			characterXp.text = "최고 레벨 달성!";
			currentExp.width = maxExp.width;
		}
	}

}
