/*
 * Shows what the current character needs for its next evolution and lets the player send the
 * evolve request. Awake waits for StartupManager's callback before UpdateUI runs. UpdateUI reads
 * the character and its next CharacterLevelEvolution and checks up to three material requirements
 * against the profile's currency counts. It then binds the shared per-requirement fields to slots
 * in the public arrays and fills those slots. The evolve button is enabled only when the character
 * is at its max level and every listed material is owned. The left button sends EvolveCharacter,
 * and on success the popup hides and calls the scene model's success callback.
 */
using UnityEngine;

public class CharacterUpgradePopupController : StandardPopupController
{
    public UILabel labelCharacterName;
    /// <summary>
    /// These are parallel slot arrays: one index across itemNameLabels, countLabels, iconMaterials,
    /// checkboxMaterials and borderMaterials is one material slot. SetupUIElementReferences uses
    /// indices 0 to 4, so each array needs at least five entries.
    /// </summary>
    public UILabel[] itemNameLabels;
    public UILabel[] countLabels;
    public ItemIcon[] iconMaterials;
    public GameObject[] checkboxMaterials;
    public GameObject[] borderMaterials;
    /// <summary>
    /// Requirement 1 uses the ...1 fields, requirement 2 the ...2 fields, and so on.
    /// SetupUIElementReferences binds them, and they stay null for requirements that get no slot.
    /// </summary>
    private UILabel labelItemName1;
    private UILabel labelItemName2;
    private UILabel labelItemName3;
    private UILabel labelMaterial1Count;
    private UILabel labelMaterial2Count;
    private UILabel labelMaterial3Count;

    public UILabel labelStarsCount;
    public UILabel labelCredits;

    private ItemIcon iconMaterial1;
    private ItemIcon iconMaterial2;
    private ItemIcon iconMaterial3;

    private GameObject checkboxMaterial1;
    private GameObject checkboxMaterial2;
    private GameObject checkboxMaterial3;

    private GameObject borderMaterial1;
    private GameObject borderMaterial2;
    private GameObject borderMaterial3;

    public ButtonController evolveButton;
    private ThriftProtocol.Character currCharacter;
    private ThriftDataModel.CharacterLevelEvolution currCharacterEvolution;
    private bool materialCondition = true; //Character can be evolved if all the materials are available
    private bool hasMaterial1;
    private bool hasMaterial2;
    private bool hasMaterial3;
    
    /// <summary>
    /// Channel values are written on a 0–255 scale and divided by 255 because Unity's Color takes
    /// floats from 0 to 1.
    /// </summary>
    private Color materialAvailable;
    private Color materialNotAvailable;
   
    /// <summary>
    /// This empty override keeps the base Start from running; setup happens in the session-ready
    /// callback instead.
    /// </summary>
    public override void Start()
    {
    }

    public override void Awake()
    {
        base.Awake();
        materialAvailable = new Color(97f/255f, 187f/255f, 53f/255f);
        materialNotAvailable = new Color(88/255f, 88/255f, 88/255f);
        
        // We need to wait for the game data to load before attempting to access it!
        Singleton<StartupManager>.Instance.Callback(() => { SessionReadyCallback(); });
    }

    /// <summary>
    /// Without a profile there is nothing to read, so a failure popup is shown and the UI is left
    /// unfilled.
    /// </summary>
    protected void SessionReadyCallback()
    {
        if (Singleton<UserProfileManager>.Instance.UserProfile == null)
        {
            StandardPopupDataModel failurePopup = StandardPopupDataModel.Ok("캐릭터 로딩 시간 초과", "네트워크를 확인 바랍니다", StandardPopupDataModel.StandarPopupType.Normal);
            PopupManager.Show(failurePopup);
        }
        else
        {
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        ThriftProtocol.UserProfile userProfile = Singleton<UserProfileManager>.Instance.UserProfile;
        currCharacter = userProfile.CurrentCharacter;
        currCharacterEvolution = PlayerInventory.GetNextCharacterEvolution(currCharacter);
        // Null means there is no further evolution; the popup then stays unfilled and the evolve
        // button keeps its current state.
        if (currCharacterEvolution == null)
        {
            Debug.LogError("Error: trying to update character evolve popup but no next evolution available");
            return;
        }
        ThriftDataModel.Character charDataModel = Singleton<DataModelManager>.Instance.DataModel.Characters[currCharacter.DefinitionId];
        labelCharacterName.text = charDataModel.CharacterName;
        // Shows the max level, in red until Level reaches it, because evolving needs a maxed
        // character (see hasLevels).
        labelStarsCount.text = currCharacter.MaxLevel.ToString();
        if (!hasLevels(currCharacter))
        {
            labelStarsCount.gameObject.GetComponent<UIWidget>().color = Color.red;
        }
        else
        {
            labelStarsCount.gameObject.GetComponent<UIWidget>().color = Color.green;
        }
        
        // check material availability and setup ui elements for required materials
        hasMaterial1 = CharacterHasItem(currCharacterEvolution.EvolutionItem1Id, currCharacterEvolution.EvolutionItem1Cost, currCharacterEvolution);
        hasMaterial2 = CharacterHasItem(currCharacterEvolution.EvolutionItem2Id, currCharacterEvolution.EvolutionItem2Cost, currCharacterEvolution);
        hasMaterial3 = CharacterHasItem(currCharacterEvolution.EvolutionItem3Id, currCharacterEvolution.EvolutionItem3Cost, currCharacterEvolution);
        // This binds the per-requirement fields, and the label, icon and checkbox calls below pass
        // those fields, so they must come after it.
        SetupUIElementReferences(currCharacterEvolution);
        SetMaterialCountLabel(hasMaterial1, currCharacterEvolution.EvolutionItem1Id, currCharacterEvolution.EvolutionItem1Cost, labelMaterial1Count, labelItemName1);
        SetMaterialCountLabel(hasMaterial2, currCharacterEvolution.EvolutionItem2Id, currCharacterEvolution.EvolutionItem2Cost, labelMaterial2Count, labelItemName2);
        SetMaterialCountLabel(hasMaterial3, currCharacterEvolution.EvolutionItem3Id, currCharacterEvolution.EvolutionItem3Cost, labelMaterial3Count, labelItemName3);

        // setup icons for material edevolution requirements
        SetMaterialIcon(currCharacterEvolution.EvolutionItem1Id, iconMaterial1);
        SetMaterialIcon(currCharacterEvolution.EvolutionItem2Id, iconMaterial2);
        SetMaterialIcon(currCharacterEvolution.EvolutionItem3Id, iconMaterial3);

        // An id of -1 gives hasMaterial false, so the null fields of an unbound slot are never
        // touched.
        UpdateCurrencyUI(hasMaterial1, ref checkboxMaterial1, ref borderMaterial1);
        UpdateCurrencyUI(hasMaterial2, ref checkboxMaterial2, ref borderMaterial2);
        UpdateCurrencyUI(hasMaterial3, ref checkboxMaterial3, ref borderMaterial3);

        // if all requirements are satisfied only then show the evolve button
        if (!hasLevels(currCharacter) || !materialCondition)
        {
            evolveButton.Enable(false);
        }
        else
        {
            evolveButton.Enable(true);
        }
    }

    /// <summary>
    /// Counts the requirements whose id is not -1 and picks slots by that count. One item uses slot
    /// 2, two items use slots 1 and 3, and three items use slots 2, 0 and 4, with requirement 1
    /// always first. Example: ids 10, 11 and -1 give itemCount 2, so requirement 1 gets slot 1 and
    /// requirement 2 gets slot 3. Any count other than 2, including 0, binds slot 2.
    /// </summary>
    private void SetupUIElementReferences(ThriftDataModel.CharacterLevelEvolution evolution)
    {
        int itemCount = 0;
        if (evolution.EvolutionItem1Id != -1)
        {
            itemCount++;
            if (!hasMaterial1)
            {
                materialCondition = false;
            }
        }
        if (evolution.EvolutionItem2Id != -1)
        {
            itemCount++;
            if (!hasMaterial2)
            {
                materialCondition = false;
            }

        }
        if (evolution.EvolutionItem3Id != -1)
        {
            itemCount++;
            if (!hasMaterial3)
            {
                materialCondition = false;
            }
        }

        if (itemCount == 2)
        {
            SetEvolutionRequirement(1, out labelMaterial1Count, out iconMaterial1, out borderMaterial1, out checkboxMaterial1, out labelItemName1);
            SetEvolutionRequirement(3, out labelMaterial2Count, out iconMaterial2, out borderMaterial2, out checkboxMaterial2, out labelItemName2);
            
        }
        else
        {
            SetEvolutionRequirement(2, out labelMaterial1Count, out iconMaterial1, out borderMaterial1, out checkboxMaterial1, out labelItemName1);
            if (itemCount == 3)
            {
                SetEvolutionRequirement(0, out labelMaterial2Count, out iconMaterial2, out borderMaterial2, out checkboxMaterial2, out labelItemName2);
                SetEvolutionRequirement(4, out labelMaterial3Count, out iconMaterial3, out borderMaterial3, out checkboxMaterial3, out labelItemName3);
            }
        }
    }


    /// <summary>
    /// Returns the slot's widgets through the out parameters and activates its name, count, icon
    /// and border. The checkbox is returned but left inactive; UpdateCurrencyUI shows it only for
    /// owned materials.
    /// </summary>
    private void SetEvolutionRequirement(int index, out UILabel count, out ItemIcon icon, out GameObject border, out GameObject checkbox, out UILabel name)
    {
        count = countLabels[index];
        icon = iconMaterials[index];
        checkbox = checkboxMaterials[index];
        border = borderMaterials[index];
        name = itemNameLabels[index];
        itemNameLabels[index].gameObject.SetActive(true);
        countLabels[index].gameObject.SetActive(true);
        iconMaterials[index].gameObject.SetActive(true);
        borderMaterials[index].gameObject.SetActive(true);
    }
    /// <summary>
    /// True once Level has reached MaxLevel: Level 10 with MaxLevel 10 gives true, and Level 9
    /// gives false.
    /// </summary>
    private bool hasLevels(ThriftProtocol.Character character)
    {
        if (character.Level < character.MaxLevel)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// For a missing material nothing changes, so the slot keeps its inactive checkbox and its
    /// current border color.
    /// </summary>
    private void UpdateCurrencyUI(bool hasMaterial, ref GameObject checkbox, ref GameObject widget)
    {
        if (hasMaterial)
        {
            checkbox.SetActive(true);
            widget.GetComponent<UIWidget>().color = materialAvailable;
        }
    }

    public override void OnLeftButton()
    {
        // The button is disabled before the request goes out, so further taps cannot send more
        // requests; nothing here enables it again.
        evolveButton.Enable(false);
        RequestCharacterEvolution();
    }

    public void RequestCharacterEvolution()
    {
        ThriftProtocol.Equipment.EvolveCharacterRequest evolveRequest = new ThriftProtocol.Equipment.EvolveCharacterRequest();
        // Both values were saved by UpdateUI, so it must have found a next evolution before this
        // runs.
        evolveRequest.CharacterId = currCharacter.InstanceId;
        evolveRequest.EvolutionCount = currCharacterEvolution.EvolutionCount;

        SessionManager.Inventory.EvolveCharacter(evolveRequest, () =>
        {
            // On success the popup's model is read from PopupManager before hiding, then its
            // success callback runs.
            CharacterUpgradePopupSceneModel model = PopupManager.CurrentPopupDM as CharacterUpgradePopupSceneModel;
            PopupManager.Hide(model);
            model.callbackCharacterEvolutionSuccess();
        });

    }

    public override void OnRightButton()
    {
        Close();
    }


    /// <summary>
    /// Requirements with id -1 are skipped. Otherwise the item's asset name, bundle id, display
    /// name and description go to the slot's ItemDescriptionButtonController.
    /// </summary>
    private void SetMaterialIcon(int itemId, ItemIcon icon)
    {
        if (itemId == -1)
        {
            return;
        }
        ThriftDataModel.DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
        ThriftDataModel.Item itemDM = dm.Items[itemId];
        string itemName = itemDM.AssetName;
        int itemBundleId = dm.GetItemBundleId(itemDM);
        icon.GetComponent<ItemDescriptionButtonController>().SetDetails(itemName, itemBundleId, itemDM.DisplayName, itemDM.Description);
    }

    /// <summary>
    /// Shows owned/required: 3 owned of 5 gives "3/5" in red, and 5 of 5 gives "5/5" in green.
    /// Owned counts are the profile's currency count keyed by the item's Name, not its DisplayName.
    /// </summary>
    private void SetMaterialCountLabel(bool hasMaterial, int itemId, int requiredItemCount, UILabel label, UILabel itemDisplayName)
    {
        if (itemId == -1)
        {
            return;
        }
        ThriftDataModel.DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
        ThriftDataModel.Item itemDM = dm.Items[itemId];
        string itemName = itemDM.Name;
        int currentItemCount = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(itemName);
        itemDisplayName.text = itemDM.DisplayName;
        label.text = currentItemCount + "/" + requiredItemCount;
        if (currentItemCount >= requiredItemCount)
        {
            label.color = Color.green;
        }
        else
        {
            label.color = Color.red;
        }
    }

    /// <summary>
    /// An id of -1 returns false, but SetupUIElementReferences ignores such ids, so an absent
    /// requirement does not block evolving. Otherwise the owned count is compared with the cost,
    /// and an equal count passes.
    /// </summary>
    private bool CharacterHasItem(int itemId, int requiredItemCount, ThriftDataModel.CharacterLevelEvolution currCharacterEvolution)
    {
        if (itemId == -1)
        {
            return false;
        }

        ThriftDataModel.DataModel dm = Singleton<DataModelManager>.Instance.DataModel;
        ThriftDataModel.Item itemDM = dm.Items[itemId];
        string itemName = itemDM.Name;
        int currentItemCount = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(itemName);
        
        Debug.Log("ItemID: " + itemId + ", ItemName: " + itemName + ", Available: " + currentItemCount + ", Required: " + requiredItemCount);
        if (currentItemCount >= requiredItemCount)
        {
            return true;
        }
        return false;
    }
}
