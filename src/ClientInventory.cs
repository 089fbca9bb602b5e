/*
 * Wraps inventory and character requests. Each public method forwards its request to the
 * SessionManager singleton and, when the reply has no error, reports the change to the
 * TF2Analytics singleton. The three equip methods share one shape and differ only in slot name,
 * profile lookup and gear type. Callbacks fire on every reply for equip, upgrade and sell, but
 * only on success for evolve, unlock and currency use. SelectCharacter stores the chosen character
 * in PlayerPrefs and is also called after a successful unlock.
 */
using UnityEngine;
using ThriftProtocol.Equipment;
using ThriftProtocol;

public class ClientInventory {

    //Equipment

    public void SetArmor(SetEquipmentRequest request, System.Action cb)
    {
        // Read before the request is sent, so analytics gets the slot's item as it was before this
        // change along with the new one.
        string currentInstanceId = Singleton<UserProfileManager>.Instance.UserProfile.ArmorInstanceIdForCharacterInstanceId(request.CharacterInstanceId);
        Singleton<SessionManager>.Instance.SetEquipment("Armor", request, (err, response) =>
        {
            if (err == null)
            {
                var newInstanceId = request.ItemInstanceId;
                Singleton<TF2Analytics>.Instance.GearEquip(currentInstanceId, newInstanceId, TF2Analytics.GearType.Armor, request.CharacterInstanceId);
            }
			// The callback runs whether or not the call failed; only the analytics event is
			// skipped on error.
			cb();
        });
    }

    public void SetMeleeWeapon(SetEquipmentRequest request, System.Action cb)
    {
        // Captured before the request for the same reason as in SetArmor.
        string currentInstanceId =  Singleton<UserProfileManager>.Instance.UserProfile.MeleeWeaponInstanceIdForCharacterInstanceId(request.CharacterInstanceId);
        Singleton<SessionManager>.Instance.SetEquipment("MeleeWeapon", request, (err, response) =>
        {
            if (err == null)
            {
                var newInstanceId = request.ItemInstanceId;
                Singleton<TF2Analytics>.Instance.GearEquip(currentInstanceId, newInstanceId, TF2Analytics.GearType.Melee, request.CharacterInstanceId);
            }
			cb();
        });
    }

    public void SetRangedWeapon(SetEquipmentRequest request, System.Action cb)
    {
        string currentInstanceId = Singleton<UserProfileManager>.Instance.UserProfile.RangedWeaponInstanceIdForCharacterInstanceId(request.CharacterInstanceId);
        Singleton<SessionManager>.Instance.SetEquipment("RangedWeapon", request, (err, response) =>
        {
            if (err == null)
            {
                var newInstanceId = request.ItemInstanceId;
                Singleton<TF2Analytics>.Instance.GearEquip(currentInstanceId, newInstanceId, TF2Analytics.GearType.Ranged, request.CharacterInstanceId);
            }
			cb();
        });
    }

    public void UpgradeGear(UpgradeGearRequest request, int upgradeCost, System.Action cb)
    {
        Singleton<SessionManager>.Instance.UpgradeGear(request, (err, response) =>
        {
			// Unlike the equip methods, the callback runs before the analytics call, and it also
			// runs on failure.
			cb();
            if (err == null)
            {
                var itemId = request.ItemId;
                // Any item type other than the three handled below is reported as Unknown.
                var type = TF2Analytics.GearType.Unknown;
                switch (request.ItemType)
                {
                    case (ItemType.MeleeWeapon):
                    type = TF2Analytics.GearType.Melee;
                    break;
                case (ItemType.RangedWeapon):
                    type = TF2Analytics.GearType.Ranged;
                    break;
                case (ItemType.Armor):
                    type = TF2Analytics.GearType.Armor;
                    break;
                }
                Singleton<TF2Analytics>.Instance.GearUpgrade(itemId, type, upgradeCost);
            }
        });
    }

    public void EvolveCharacter(EvolveCharacterRequest request, System.Action cb)
    {
        Singleton<SessionManager>.Instance.EvolveCharacter(request, (err, response) =>
        {
            // On error neither the callback nor analytics runs, and nothing is logged; on success
            // the callback runs before analytics.
            if (err == null)
            {
                cb();
                Singleton<TF2Analytics>.Instance.CharacterEvolve(request.CharacterId);
            }
        });
    }

    public void UnlockCharacter(UnlockCharacterRequest request, System.Action cb)
    {
        Singleton<SessionManager>.Instance.UnlockCharacter(request, (err, response) =>
        {
            if (err == null)
            {
                // After a successful unlock, the new character's instance id is looked up from the
                // profile by definition id and made the selected character.
                var instanceId = Singleton<UserProfileManager>.Instance.UserProfile.CharacterInstanceIdForCharachterDefinitionId(request.CharacterId);
                SelectCharacter(instanceId);
				Singleton<TF2Analytics>.Instance.CharacterUnlock(instanceId);
                cb();
                
            }
            else
            {
                // On failure the caller's callback is not invoked; the user sees an error popup
                // instead.
                Debug.LogError("Unable to unlock character due to: " + err.ToString());
                PopupManager.Show(StandardPopupDataModel.Ok("Error", "Unable to unlock character", StandardPopupDataModel.StandarPopupType.Error));
            }
        });
    }

    public void SellGear(SellGearRequest request, System.Action cb)
    {
        Singleton<SessionManager>.Instance.SellGear(request, (err, response) =>
        {
           
            // The error is not inspected, so the callback always runs.
            cb();
        });
    }

    public void ConsumeCurrency(ConsumeCurrencyRequest request, System.Action cb)
    {
        Singleton<SessionManager>.Instance.ConsumeCurrency(request, (err, response) => {
            // On error the callback is skipped with no log or popup.
            if(err == null)
                cb();
        });
    }

    public void SelectCharacter(string characterId)
    {
        // The preference is written and saved only when the id differs from the profile's current
        // character, so reselecting the same one saves nothing.
        if (characterId != Singleton<UserProfileManager>.Instance.UserProfile.CurrentCharacter.InstanceId)
        {
            PlayerPrefs.SetString(Constants.PlayerPrefKeys.CurrentCharacter, characterId);
            PlayerPrefs.Save();
        }
    }

    
}
