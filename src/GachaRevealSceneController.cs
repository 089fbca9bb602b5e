using UnityEngine;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;

/// <summary>
/// Shows the gear just drawn; when entered without a model, it shows one owned non-default item of
/// each gear type.
/// </summary>
public class GachaRevealSceneController : GameSceneController<GachaRevealSceneModel> {
    public MonoBehaviour startPhase;
    public GearModelsHolder gearModels;

	void Start () {

        Singleton<StartupManager>.Instance.Callback( () => {
            if (model == null)
            {
                SetModel(new GachaRevealSceneModel());
                model.rangedIds = new List<string>();
                model.meleeIds = new List<string>();
                model.techIds = new List<string>();
                // Break keeps only the first non-default key; dictionary order decides which one.
                foreach (string key in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.MeleeWeaponMap.Keys)
                {
                    if (key != SharedConstants.DefaultGearId) // added this condition so the default gear would not be shown on the results if someone draws all gear
                    {
                        model.meleeIds.Add(key);
                        break;
                    }
                }
                foreach (string key in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.RangedWeaponMap.Keys)
                {
                    if (key != SharedConstants.DefaultGearId) // added this condition so the default gear would not be shown on the results if someone draws all gear
                    {
                        model.rangedIds.Add(key);
                        break;
                    }
                }
                foreach (string key in Singleton<UserProfileManager>.Instance.UserProfile.Inventory.ArmorMap.Keys)
                {
                    if (key != SharedConstants.DefaultGearId) // added this condition so the default gear would not be shown on the results if someone draws all gear
                    {
                        model.techIds.Add(key);
                        break;
                    }
                }
            }

			// This test bonus list is only logged; model.bonusItems is what gets passed on.
			ThriftProtocol.GachaExtraItem e1 = new ThriftProtocol.GachaExtraItem();
	        e1.Amount = 10;
	        e1.ItemId = 101;
			ThriftProtocol.GachaExtraItem e2 = new ThriftProtocol.GachaExtraItem();
	        e2.Amount = 5;
	        e2.ItemId = 103;

			List<ThriftProtocol.GachaExtraItem> testBonusItems = new List<ThriftProtocol.GachaExtraItem>();
			testBonusItems.Add(e1);
			testBonusItems.Add(e2);
			Debug.Log("GachaRevealSceneController test bonusItems: " + testBonusItems.Count);
			
            startPhase.enabled = true;
            gearModels.InitList(model.rangedIds, model.meleeIds, model.techIds, model.bonusItems, model.giftedMeleeIds, model.giftedRangeIds, model.giftedTechIds);
        });
	}
}
