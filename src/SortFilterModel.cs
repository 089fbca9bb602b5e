using UnityEngine;

public class SortFilterModel : MonoBehaviour {
    //sort toggle buttons
    public UIToggle sortRarity;
    public UIToggle sortPower;
    //order radio buttons
    public UIToggle orderAscending;
    public UIToggle orderDescending;
    //filter toggle buttons
    public UIToggle filterLegendary;
    public UIToggle filterRare;
    public UIToggle filterEpic;
    public UIToggle filterCommon;
    public UIToggle filterUncommon;
    //panel to turn on and off when we want to open/ close panel
    public GameObject sortPanelDisplay;

    // boolean array to hold the saveState when panel opens so we can turn the buttons back 
    // to the last saved state if its closed without clicking on save
    private bool[] saveStateFlags;

    /// <summary>
    /// Resets every sort and order toggle, then turns on exactly one of each pair from PlayerPrefs.
    /// Any stored value that doesn't match the power or ascending toggle name falls back to rarity
    /// or descending and is written back.
    /// </summary>
    private void Awake() {
        //set default button selected
        sortRarity.value = false;
        sortPower.value = false;
        orderAscending.value = false;
        orderDescending.value = false;
        //if there is no PREF for Sort Enabled, assume this is the first time user
        //try to open the SortPanel and show the default last-sort-enabled Radio button
        //The defautl Sort will always initialize to SortRarity
        saveStateFlags = new bool[7];
        if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.LastGearSortUsed)) {
            //if we have PREF for sort then  we find if SORT is Rarity or Power
            if(PlayerPrefs.GetString(Constants.PlayerPrefKeys.LastGearSortUsed) == sortPower.name) {
                sortPower.value = true;
            } else {
                sortRarity.value = true;
                PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearSortUsed, sortRarity.name);
            }

        } else {
            //if we don't find ANY PREF set to default Sort Preference to sort by rarity
            sortRarity.value = true;
            PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearSortUsed, sortRarity.name);
        }

        //if there is no PREF for order, set to default
        //the default order will always initialize to order Descending
        if (PlayerPrefs.HasKey(Constants.PlayerPrefKeys.LastGearOrderUsed)) {
            //if we have a PREF for order, we find if it is set to ascending or descending order
            if(PlayerPrefs.GetString(Constants.PlayerPrefKeys.LastGearOrderUsed) == orderAscending.name) {
                orderAscending.value = true;
            } else {
                orderDescending.value = true;
                PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearOrderUsed, orderDescending.name);
            }
        } else {
            //if we don't find ANY PREF for order, we set default order preference to order by Descending
            orderDescending.value = true;
            PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearOrderUsed, orderDescending.name);
        }

        // Saves any defaults written above, so the key exists the next time the panel is built.
        PlayerPrefs.Save();
    }

    //when this function is called it means, the user opens the 
    //sortPanel by clicking on the tab on the left
    public void ShowPanel() {
        
        //save the state if the user open panel and close it without saving the choices
        int index = 0;
        // Only one toggle per radio pair is stored; the other is implied, since exactly one of
        // each pair is on.
        saveStateFlags[index++] = orderAscending.value;
        saveStateFlags[index++] = sortRarity.value;
        saveStateFlags[index++] = filterCommon.value;
        saveStateFlags[index++] = filterUncommon.value;
        saveStateFlags[index++] = filterRare.value;
        saveStateFlags[index++] = filterEpic.value;
        saveStateFlags[index++] = filterLegendary.value;

        sortPanelDisplay.SetActive(true);
    }

    //function is called when the panel is being closed to see if
    //the state of the different buttons has changed and if its changed
    //then we request the inventory to be resorted and refiltered
    //the sort and order preferences are saved in the HidePanel function
    //after this function call is completed 
    public bool StateChanged {
        get {
            int index = 0;
            // Compares the same seven slots in snapshot order. The check stops at the first
            // difference.
            return (saveStateFlags[index++] != orderAscending.value ||
                saveStateFlags[index++] != sortRarity.value ||
                saveStateFlags[index++] != filterCommon.value ||
                saveStateFlags[index++] != filterUncommon.value ||
                saveStateFlags[index++] != filterRare.value ||
                saveStateFlags[index++] != filterEpic.value ||
                saveStateFlags[index++] != filterLegendary.value);
        }
    }

    //this function can be called in 2 ways 
    //if saveState of buttons is false means we cancel the operation
    //we revert the state back to the state it was
    //if saveState is true then we save the last order and sort
    //to perform when user opens the inventory scene
    public void HidePanel(bool saveState) {
        // On cancel, setting one toggle of a pair to true relies on its radio group to clear the
        // other.
        int index = 0;
        //if we click the X button then we restore the original values
        if (!saveState) {
            if(saveStateFlags[index++] == true) {
                orderAscending.value = true;
            } else {
                orderDescending.value = true;
            }

            if(saveStateFlags[index++] == true) {
                sortRarity.value = true;
            } else {
                sortPower.value = true;
            }

            filterCommon.value = saveStateFlags[index++];
            filterUncommon.value = saveStateFlags[index++];
            filterRare.value = saveStateFlags[index++];
            filterEpic.value = saveStateFlags[index++];
            filterLegendary.value = saveStateFlags[index++];
        } else {
            //if we hit save then save the sort and order options set by the user
            if(orderAscending.value == true) {
                PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearOrderUsed, orderAscending.name);
            } else {
                PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearOrderUsed, orderDescending.name);
            }

            if(sortRarity.value == true) {
                PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearSortUsed, sortRarity.name);
            } else {
                PlayerPrefs.SetString(Constants.PlayerPrefKeys.LastGearSortUsed, sortPower.name);
            }

            PlayerPrefs.Save();
        }

        sortPanelDisplay.SetActive(false);
    }
}
