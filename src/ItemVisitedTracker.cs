/*
 * Records which items the player has seen in one PlayerPrefs string under the ItemHelpCallout key,
 * storing their names joined by colons.
 */
using ThriftDataModel;
using UnityEngine;
public class ItemVisitedTracker : Singleton<ItemVisitedTracker>
{
	private const char splitKey = ':';

	private TexturedPopupSceneModel currentlyShownModel;
	
	public void VisitItem(Item item)
	{
		// On the first visit of "Sword", the empty base entry becomes ":Sword", so the stored
		// string begins with an empty segment.
		CreateBaseEntryIfNonExistant();
		
		if (!IsVisited(item))
		{
			PlayerPrefs.SetString(Constants.PlayerPrefKeys.ItemHelpCallout, 
				PlayerPrefs.GetString(Constants.PlayerPrefKeys.ItemHelpCallout) + 
				splitKey + item.Name);
		}
	}
	
	public bool IsVisited(Item item)
	{
		CreateBaseEntryIfNonExistant();
		
		string[] 
			prefStringExploded = 
				PlayerPrefs.GetString(Constants.PlayerPrefKeys.ItemHelpCallout)
				.Split(splitKey);
		string
			searchResult = 
				System.Array.Find(prefStringExploded, 
					delegate(string x) {return x == item.Name;});
		
		// Array.Find returns null when no segment equals the name exactly.
		return searchResult != null;
	}
	
	public void ResetTutorial()
	{
		// Deleting the key makes every item read as unvisited, and the next call recreates an
		// empty entry.
		if(PlayerPrefs.HasKey(Constants.PlayerPrefKeys.ItemHelpCallout))
		{
			PlayerPrefs.DeleteKey(Constants.PlayerPrefKeys.ItemHelpCallout);
		}
	}
	
	private void CreateBaseEntryIfNonExistant()
	{
		if (!PlayerPrefs.HasKey(Constants.PlayerPrefKeys.ItemHelpCallout))
		{
			PlayerPrefs.SetString(Constants.PlayerPrefKeys.ItemHelpCallout, string.Empty);
		}
	}
}
