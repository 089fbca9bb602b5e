/*
 * Fills a popup comparing a character's stats before and after an upgrade. Each stat label shows
 * its current value and a partner label shows the gain, both read from the charDetailSceneModel of
 * the current popup's CharacterUpgradeStatsModel. The labels are filled only after
 * StartupManager's callback confirms that a user profile exists.
 */
using UnityEngine;

public class CharacterUpgradeStatsController : StandardPopupController
{
    public UILabel labelHP;
    public UILabel labelHPInc;
    public UILabel labelRangedDmg;
    public UILabel labelRangedDmgInc;
    public UILabel labelMeleeDmg;
    public UILabel labelMeleeDmgInc;
    public UILabel labelMaxLevel;
    public UILabel labelMaxLevelInc;
    public UILabel labelCharacterName;

    public override void Awake()
    {
        Debug.Log("CharacterUpgradePopupController: Awake");
        base.Awake();

        // We need to wait for the game data to load before attempting to access it!
        Singleton<StartupManager>.Instance.Callback(() => { SessionReadyCallback(); });
    }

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
        // The stats come from the popup's data model, not from the profile; the profile check only
        // controls whether this runs.
        CharacterUpgradeStatsModel characterModel = PopupManager.CurrentPopupDM as CharacterUpgradeStatsModel;

        // The character name is shown in upper case.
        labelCharacterName.text = characterModel.charDetailSceneModel.characterName.ToUpper();

        labelHP.text = characterModel.charDetailSceneModel.hp.ToString();
        // Gain labels are prefixed with "+ ", so an hpInc of 25 shows "+ 25".
        labelHPInc.text = "+ " + characterModel.charDetailSceneModel.hpInc.ToString();

        labelMeleeDmg.text = characterModel.charDetailSceneModel.meleeDmg.ToString();
        labelMeleeDmgInc.text = "+ " + characterModel.charDetailSceneModel.meleeDmgInc.ToString();

        labelRangedDmg.text = characterModel.charDetailSceneModel.rangedDmg.ToString();
        labelRangedDmgInc.text = "+ " + characterModel.charDetailSceneModel.rangedDmgInc.ToString();

        labelMaxLevel.text = characterModel.charDetailSceneModel.maxLevel.ToString();
        labelMaxLevelInc.text = "+ " + characterModel.charDetailSceneModel.maxLevelInc.ToString();
        
    }
}
