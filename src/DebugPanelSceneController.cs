/*
 * Debug panel whose buttons mostly send debug requests through SessionManager. These unlock
 * characters and levels, grant gear, currency and a fixed gift, set a character's level, ask the
 * server to simulate errors and reset the account. Most of these handlers only log the error
 * passed to their callback, while the account reset also restarts the game flow. Other buttons act
 * locally: logout and quit, a deliberate exception, and forcing a quality level. The build hash is
 * shown on Start.
 */
using UnityEngine;
using ThriftProtocol;
using ThriftProtocol.Equipment;
using ThriftProtocol.Debug;
using ThriftDataModel;

public class DebugPanelSceneController : SceneControllerBase
{
    public UILabel hashLabel;
    public AddCurrencyButtonController addCurrencyButton;
    public LevelCharacterButtonController levelCharacerButton;
    public ForceQualitySettingButtonController qualitySettingButton;
    void Start() { hashLabel.text = AppConfig.buildHash; }

    public void OnUnlockAllCharacters()
    {
        Singleton<SessionManager>.Instance.DebugUnlockCharacters(new UnlockAllCharactersRequest(), (error, player) =>
        {
            Debug.Log("Unlock All Characters: " + error);
        });
    }

    public void OnGiveAllGear()
    {
        Singleton<SessionManager>.Instance.DebugGiveEquipment(new AddAllEquipmentRequest(), (error, player) =>
            {
                Debug.Log("Add All Gear: " + error);
            });
    }

    public void OnGiveCurrency()
    {
        ChangeCurrencyRequest request = new ChangeCurrencyRequest();
        // Amount and currency name come from the add-currency button's current selection.
        request.Amount = addCurrencyButton.getQuantity();
        request.CurrencyName = addCurrencyButton.getTypeName();
        Singleton<SessionManager>.Instance.DebugGiveCurrency(request, (error, player) =>
        {
            Debug.Log("Add Currency: " + error);
        });
    }

    public void OnLevelCharacter()
    {
        SetCharacterLevelRequest request = new SetCharacterLevelRequest();
        // The character id and target level come from the level-character button.
        request.CharacterId = levelCharacerButton.getCharacterId();
        request.TargetLevel = levelCharacerButton.getLevel();
        Singleton<SessionManager>.Instance.DebugLevelCharacter(request, (error, player) =>
        {
            Debug.Log("Change Character Level: " + error);
        });
    }

    public void OnAddGift()
    {
        // A test gift of Currency type whose item id and quantity are fixed constants.
        ThriftProtocol.Gift gift = new Gift();
        gift.DescriptionText = "Debug Gift!";
        gift.MessageText = "Gifts are awesome!  Here's a complimentary sample.";
        gift.ItemType = ItemType.Currency;
        gift.ItemId = 213;
        gift.Quantity = 5;
        Singleton<SessionManager>.Instance.DebugAddGift(gift, (error, player) =>
        {
            Debug.Log("Add Gift: " + error);
        });
    }

    public void OnDataModelOutdated()
    {
        // Sends an Error with code UpdateDataModel to the simulate-error call, and the callback
        // only logs what comes back.
        ThriftProtocol.Error error = new ThriftProtocol.Error();
        error.ErrorCode = ErrorCode.UpdateDataModel;
        error.ErrorString = "Simulating DataModel Out-Of-Date scenario";
        Singleton<SessionManager>.Instance.DebugSimulateError(error, (err, response) =>
        {
            Debug.LogError("Data Model Outdated: " + err);
        });
    }

    public void OnBinaryOutdated()
    {
        // Same as OnDataModelOutdated but with the BinaryUpdate code.
        ThriftProtocol.Error error = new ThriftProtocol.Error();
        error.ErrorCode = ErrorCode.BinaryUpdate;
        error.ErrorString = "Simulating Binary Out-Of-Date scenario";
        Singleton<SessionManager>.Instance.DebugSimulateError(error, (err, response) =>
        {
            Debug.LogError("Binary Outdated: " + err);
        });
    }

    public void OnLogout()
    {
        // FB logout and quit run even when the Ixdalor logout reports an error.
        Ixdalor.SocialService.executeLogout(delegate(Ixdalor.SimpleAPIStatus status, Ixdalor.Error error)
        {
            if (error != null)
            {
                Debug.LogError(error);
            }
            FB.Logout();
            Application.Quit();
        });
    }

    public void OnUnlockAllLevels()
    {
        Debug.Log("Unlocking all levels in the game");
        Singleton<SessionManager>.Instance.DebugUnlockAllLevels(new GetRequest(), (error, player) =>
        {
            if (error != null)
            {
                Debug.LogError("[Error] Unlock All Levels: " + error);
            }
            else
            {
                Debug.Log("Unlock All Levels successfull");
            }
        });
    }

    //! Added for a Crash Log Test
    public void OnThrowException()
    {
        int a = 1;
        int b = 0;
        // b is 0, so the integer division throws DivideByZeroException before Log.Warning is
        // called.
        Log.Warning("Uh oh: " + (a / b));
    }

    //! Added for forcing the quality setting for testing
    public void OnForceQualitySetting()
    {
        Debug.Log("Forcing Quality Setting:" + qualitySettingButton.getQualityLevel());
        // This only stores the level in QualitySettingsManager.forceSetting; applying it is left
        // to that manager.
        Singleton<QualitySettingsManager>.Instance.forceSetting = qualitySettingButton.getQualityLevel();
    }

    public void OnResetAccount()
    {
        Debug.Log("Resetting Game Server Account");
        // On success a popup asks the player to log in again. Its OK action clears scene history,
        // restarts StartupManager and then pops to the opening splash, in that order.
        Singleton<SessionManager>.Instance.DebugResetAccount(new GetRequest(), (error, player) =>
        {
            if (error != null)
            {
                Debug.LogError("[Error] Reset Account: " + error);
            }
            else
            {
                Debug.Log("Reset Account successfull");
                System.Action finished = delegate
                {
                    SceneTransitionManager.ClearHistory();
                    Singleton<StartupManager>.Instance.Restart();
                    SceneTransitionManager.PopToScene(SceneRegistry.Scene.OpeningSplash);
                };
                StandardPopupDataModel popup 
                    = StandardPopupDataModel.One("Logout Successfull", "Please log in.", "OK",
                                                    finished, StandardPopupDataModel.StandarPopupType.Normal);
                PopupManager.Show(popup);
            }
        });
    }
}
