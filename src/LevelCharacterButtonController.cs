/*
 * Once the StartupManager callback runs, fills a popup with the names of characters the user owns,
 * mapped to their instance ids, and preselects the current character's name. getCharacterId
 * returns the chosen instance id and getLevel the typed level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Helpers;

public class LevelCharacterButtonController : MonoBehaviour
{
	public UIPopupList characterSelector;

	public UIInput levelInput;

	private Dictionary<string, string> displayNameToId;

	private void Start()
	{
		Singleton<StartupManager>.Instance.Callback(AfterDataInitialized);
	}

	private void AfterDataInitialized()
	{
		displayNameToId = new Dictionary<string, string>();
		ThriftProtocol.UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
		ThriftDataModel.DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
		foreach (ThriftProtocol.Character owned in userProfile.Inventory.CharacterMap.Values)
		{
			ThriftDataModel.Character character = dataModel.Characters[owned.DefinitionId];
			// Owned copies of one definition share a name, so only the last instance id read for
			// that name is kept.
			displayNameToId[character.CharacterName] = owned.InstanceId;
		}
		characterSelector.items = LanguageExtensions.ToList<string, string>(displayNameToId.Keys);
		characterSelector.value = dataModel.Characters[userProfile.CurrentCharacter.DefinitionId].CharacterName;
	}

	public string getCharacterId()
	{
		return displayNameToId[characterSelector.value];
	}

	public int getLevel()
	{
		return Convert.ToInt32(levelInput.value);
	}
}
