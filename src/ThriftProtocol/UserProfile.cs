/*
 * Holds a player's profile: stats, inventory, equipped gear per character, mission progress,
 * currency wallet, gacha offers, gifts and invite stats. It reads and writes this data through a
 * Thrift TProtocol. Each property setter raises a matching flag in __isset, and Write emits a
 * field only when its flag is set and its value is non-null. As a result, a profile filled by Read
 * writes back only the fields that were present. Query helpers work out game values from these
 * fields, such as the current objective from star counts, the selected character via PlayerPrefs,
 * and energon after time-based recharge.
 */
using System;

namespace ThriftProtocol {

    using System.Collections.Generic;
    using System.Linq;
    using Helpers;
    using System.Text;
    using Thrift.Protocol;

    [Serializable]
    public class UserProfile : TAbstractBase, TBase {

        /// <summary>
        /// IsNewUser compares this threshold with the absolute difference between the creation and
        /// last-login values. It equals 100 * 1000 = 100000, in whatever units those two values
        /// use.
        /// </summary>
        private const int newUserDelta = 100 * 1000;

        /// <summary>
        /// These are backing fields for the properties below. Assign through the properties so that
        /// the matching __isset flag is raised.
        /// </summary>
        private UserStats _userStats;
        private Inventory _inventory;
        private Dictionary<string, EquippedGear> _equipmentByCharacterId;
        private Dictionary<int, MissionState> _missionProgress;
        private List<CurrencyBalance> _wallet;
        private Dictionary<int, GachaOfferState> _gachaOffers;
        private Dictionary<string, Gift> _giftInbox;
        private FacebookInviteStats _fbInviteStats;

        /// <summary>
        /// Holds one presence flag per field. The setters set them and Write checks them. Because
        /// Isset is a struct, a new profile starts with every flag false.
        /// </summary>
        public Isset __isset;

        /// <summary>
        /// Uses the mission's star count as the objective index. 0 stars gives ObjectiveId1, 1
        /// gives ObjectiveId2, 2 gives ObjectiveId3, and 3 or more gives -1. A mission with no
        /// progress entry, or a null progress map, counts as 0 stars.
        /// </summary>
        public int CurrentObjectiveForMission(ThriftDataModel.Mission missionDef) {
            int stars = 0;
            if(MissionProgress != null && MissionProgress.ContainsKey(missionDef.MissionId)) {
                stars = MissionProgress[missionDef.MissionId].Stars;
            }
            
            return ObjectiveForMission(missionDef, stars);
        }

        /// <summary>
        /// Maps index 0, 1 and 2 to the mission's three objective ids. Any other index, negative
        /// ones included, yields -1.
        /// </summary>
        public int ObjectiveForMission(ThriftDataModel.Mission missionDef, int objectiveIndex) {
            int objectiveId;
            switch(objectiveIndex) {
                    case 0:
                        objectiveId = missionDef.ObjectiveId1;
                        break;
                case 1:
                        objectiveId = missionDef.ObjectiveId2;
                        break;
                case 2:
                        objectiveId = missionDef.ObjectiveId3;
                        break;
                default:
                        objectiveId = -1;
                        break;
            }
            
            return objectiveId;
        }

        /// <summary>
        /// A mission counts as unlocked only when the mission named by its UnlockedBy has a
        /// progress entry with at least one star. A prerequisite entry with 0 stars leaves the
        /// mission locked.
        /// </summary>
        public bool MissionUnlocked(ThriftDataModel.Mission missionDef) {
            bool unlocked = false;
            
            int unlockReq = missionDef.UnlockedBy;
            if(MissionProgress.ContainsKey(unlockReq) && MissionProgress[unlockReq].Stars > 0) {
                unlocked = true;
            }

            return unlocked;
        }

        /// <summary>
        /// Missions without a progress entry report 0 stars.
        /// </summary>
        public int StarsEarnedForMission(int missionId) {
            return MissionProgress.ContainsKey(missionId) ? MissionProgress[missionId].Stars : 0;
        }

        /// <summary>
        /// Sums the stars of every mission entry; for example, entries with 3, 2 and 0 stars give
        /// 5.
        /// </summary>
        public int TotalStarsEarned() {
            int stars = 0;

            foreach(KeyValuePair<int,MissionState> pair in MissionProgress) {
                stars += pair.Value.Stars;
            }

            return stars;
        }

        /// <summary>
        /// Returns true when there is no mission progress at all, or when an entry keyed 9999
        /// exists and total stars are at most 3. For example, that entry plus 4 total stars returns
        /// false. Any other non-empty progress returns false.
        /// </summary>
        public bool IsFirstMissionUnlockedWithZeroStars() {
            if(MissionProgress.Count == 0) {
                return true;
            }

            if(MissionProgress.ContainsKey(9999)) {
                return this.TotalStarsEarned() <= 3;
            }

            return false;
        }

        /// <summary>
        /// The tutorial counts as done once more than one mission has a progress entry; a single
        /// entry is not enough.
        /// </summary>
        public bool IsTutorialComplete() {
            return MissionProgress.Count > 1;
        }

        #region Characters
        /// <summary>
        /// Lookups by instance id here return null when the id is not in the inventory's character
        /// map. The definition-id variants return -1 in that case.
        /// </summary>
        public Character CharacterForId(string id) {
            return Inventory.CharacterMap.ContainsKey(id) ? Inventory.CharacterMap[id] : null;
        }

        public int DefinitionIdForCharacter(string id) {
            return Inventory.CharacterMap.ContainsKey(id) ? Inventory.CharacterMap[id].DefinitionId : -1;
        }

        /// <summary>
        /// Returns the character whose instance id is stored in PlayerPrefs, if that id is
        /// non-empty and still in the inventory. Otherwise it takes the first key the character map
        /// enumerates, writes that id back to PlayerPrefs and saves, so later reads find it.
        /// </summary>
        public Character CurrentCharacter {
            get {
                if(UnityEngine.PlayerPrefs.HasKey(Constants.PlayerPrefKeys.CurrentCharacter)) {
                    string id = UnityEngine.PlayerPrefs.GetString(Constants.PlayerPrefKeys.CurrentCharacter);
                    if(!string.IsNullOrEmpty(id) && Inventory.CharacterMap.ContainsKey(id)) {
                        return Inventory.CharacterMap[id];
                    }
                }

                string[] keys = LanguageExtensions.ToArray<string, Character>(Inventory.CharacterMap.Keys);
                string blitz = keys[0];
                UnityEngine.PlayerPrefs.SetString(Constants.PlayerPrefKeys.CurrentCharacter, blitz);
                UnityEngine.PlayerPrefs.Save();
                return Inventory.CharacterMap[blitz];
            }
        }

        /// <summary>
        /// Scans in order for the first character whose definition id matches. When none matches,
        /// it returns the string "unknown" rather than null.
        /// </summary>
        public string CharacterInstanceIdForCharachterDefinitionId(int characterDefinitionId) {
            string toReturn = "unknown";

            foreach(KeyValuePair<string, Character> pair in Inventory.CharacterMap) {
                if(pair.Value.DefinitionId == characterDefinitionId) {
                    toReturn = pair.Value.InstanceId;
                    break;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Resolves the current character first, which may write to PlayerPrefs as CurrentCharacter
        /// does. It then looks up that character's definition id again by instance id.
        /// </summary>
        public int CurrentCharacterDefinitionId() {
            string charInstanceId = CurrentCharacter.InstanceId;
            return DefinitionIdForCharacter(charInstanceId);
        }

        public int CharacterCount {
            get { return Inventory.CharacterMap.Count; }
        }

        #endregion

        #region Gear
        /// <summary>
        /// Gear lookups follow the character pattern: null for an unknown instance id, and -1 for
        /// its definition id.
        /// </summary>
        public Armor ArmorForId(string id) {
            return Inventory.ArmorMap.ContainsKey(id) ? Inventory.ArmorMap[id] : null;
        }

        public MeleeWeapon MeleeWeaponForId(string id) {
            return Inventory.MeleeWeaponMap.ContainsKey(id) ? Inventory.MeleeWeaponMap[id] : null;
        }
        
        public RangedWeapon RangedWeaponForId(string id) {
            return Inventory.RangedWeaponMap.ContainsKey(id) ? Inventory.RangedWeaponMap[id] : null;
        }

        public int DefinitionForArmor(string id) {
            return Inventory.ArmorMap.ContainsKey(id) ? Inventory.ArmorMap[id].DefinitionId : -1;
        }

        public int DefinitionForMeleeWeapon(string id) {
            return Inventory.MeleeWeaponMap.ContainsKey(id) ? Inventory.MeleeWeaponMap[id].DefinitionId : -1;
        }

        public int DefinitionForRangedWeapon(string id) {
            return Inventory.RangedWeaponMap.ContainsKey(id) ? Inventory.RangedWeaponMap[id].DefinitionId : -1;
        }

        /// <summary>
        /// These methods index EquipmentByCharacterId directly, so the character instance id must
        /// have an entry. Each compares the equipped id with SharedConstants.DefaultGearId.
        /// </summary>
        public bool IsDefaultMeleeEquipped(string id) {
            return EquipmentByCharacterId[id].EquippedMeleeWeapon == SharedConstants.DefaultGearId;
        }

        public bool IsDefaultRangedEquipped(string id) {
            return EquipmentByCharacterId[id].EquippedRangedWeapon == SharedConstants.DefaultGearId;
        }

        public bool IsDefaultArmorEquipped(string id) {
            return EquipmentByCharacterId[id].EquippedArmor == SharedConstants.DefaultGearId;
        }

        /// <summary>
        /// Returns the equipment of the character chosen by CurrentCharacter, so reading it can
        /// also set the PlayerPrefs selection.
        /// </summary>
        public EquippedGear CurrentCharacterEquipment {
            get { return EquipmentByCharacterId[CurrentCharacter.InstanceId]; }
        }

        public string MeleeWeaponInstanceIdForCharacterInstanceId(string characterInstanceId) {
            return EquipmentByCharacterId[characterInstanceId].EquippedMeleeWeapon;
        }

        public string RangedWeaponInstanceIdForCharacterInstanceId(string characterInstanceId) {
            return EquipmentByCharacterId[characterInstanceId].EquippedRangedWeapon;
        }

        public string ArmorInstanceIdForCharacterInstanceId(string characterInstanceId) {
            return EquipmentByCharacterId[characterInstanceId].EquippedArmor;
        }
        #endregion 

        #region Currency
        /// <summary>
        /// Finds the wallet entry whose CurrencyName equals the given name. An unknown name logs a
        /// warning and returns 0.
        /// </summary>
        public int GetCurrencyCount(string toFind) {
            CurrencyBalance currencyCot = Wallet.Find(x => x.CurrencyName == toFind);
            if (currencyCot != null) {
                return currencyCot.Balance;
            }

            UnityEngine.Debug.LogWarning("Can not find currency by name " + toFind);
            return 0;
        }
        
        /// <summary>
        /// When no item is passed, looks up the energon item by name. It then adds one unit for
        /// every full RechargeRate of time since the wallet entry's LastRechargeTimestamp, capped
        /// at MaxValue. For example, balance 3 with 250 elapsed at rate 60 gives 250/60 = 4.16,
        /// truncated to 4, for a total of 7. If MaxValue is 5, the result is 5. If no energon item
        /// is found, it logs an error and returns a fixed constant.
        /// </summary>
        public int CurrentEnergon(ThriftDataModel.Item currency = null)  {
            if (currency == null) {
                currency = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find( x => x.Name == "energon");
            }
            if (currency != null) {
                CurrencyBalance currencyCot = Wallet.Find(x => x.CurrencyName == currency.Name);
                int currentBalance = currencyCot.Balance;
                int gainedEnergon = 0;
                float lastRechargeTimeDiff = (TimeUtility.ServerTs - currencyCot.LastRechargeTimestamp);
                gainedEnergon = (int)(lastRechargeTimeDiff / currency.RechargeRate);

                return UnityEngine.Mathf.Min(currentBalance + gainedEnergon, currency.MaxValue);

            } else {
                UnityEngine.Debug.LogError("Could not find energon currency in DataModelManager.Instance.DataModel.Items");
                return 8675309;
            }
        }

		/// <summary>
		/// Returns the raw time elapsed since the energon wallet entry's last recharge, without the
		/// rate or cap that CurrentEnergon applies. Returns 0 if no energon item is defined.
		/// </summary>
		public float TimeDifferenceFromLastRecharge()  {

			ThriftDataModel.Item currency = Singleton<DataModelManager>.Instance.DataModel.Items.Values.ToList().Find( x => x.Name == "energon");

			if(currency!=null){

				CurrencyBalance currencyCot = Wallet.Find(x => x.CurrencyName == currency.Name);
				float lastRechargeTimeDiff = (TimeUtility.ServerTs - currencyCot.LastRechargeTimestamp);
				        
				return lastRechargeTimeDiff;
			}

			return 0;

		}

        /// <summary>
        /// Stars and gold are read from wallet entries named "stars" and "credits". When those
        /// entries are absent, these report 0 and log a warning.
        /// </summary>
        public int CurrentStars() {
            return this.GetCurrencyCount("stars");
        }

        public int CurrentGold() {
            return GetCurrencyCount("credits");
        }
        
        /// <summary>
        /// Reads the display name of the item keyed 103 from the data model's item map, so that key
        /// must exist there.
        /// </summary>
        public string CurrentGoldDisplayName() {
            return 
                Singleton<DataModelManager>.Instance.DataModel.Items[103].DisplayName;
        }
        #endregion


        /// <summary>
        /// For example, CreatedAt 5000 and LastLogin 60000 differ by 55000, which is under 100000,
        /// so the user counts as new.
        /// </summary>
        public bool IsNewUser() {
            return UnityEngine.Mathf.Abs(UserStats.CreatedAt - UserStats.LastLogin) < newUserDelta;
        }

        #region Fields
        /// <summary>
        /// Each setter marks its field present even when given null. Write still skips null values.
        /// </summary>
        public UserStats UserStats {
            get { return _userStats; }
            set {
                __isset.userStats = true;
                _userStats = value;
            }
        }

        public Inventory Inventory {
            get { return _inventory; }
            set {
                __isset.inventory = true;
                _inventory = value;
            }
        }

        public Dictionary<string, EquippedGear> EquipmentByCharacterId {
            get { return _equipmentByCharacterId; }
            set {
                __isset.equipmentByCharacterId = true;
                _equipmentByCharacterId = value;
            }
        }

        public Dictionary<int, MissionState> MissionProgress {
            get { return _missionProgress; }
            set {
                __isset.missionProgress = true;
                _missionProgress = value;
            }
        }

        public List<CurrencyBalance> Wallet {
            get { return _wallet; }
            set {
                __isset.wallet = true;
                _wallet = value;
            }
        }

        public Dictionary<int, GachaOfferState> GachaOffers {
            get { return _gachaOffers; }
            set {
                __isset.gachaOffers = true;
                _gachaOffers = value;
            }
        }

        public Dictionary<string, Gift> GiftInbox {
            get { return _giftInbox; }
            set {
                __isset.giftInbox = true;
                _giftInbox = value;
            }
        }

        public FacebookInviteStats FbInviteStats {
            get { return _fbInviteStats; }
            set {
                __isset.fbInviteStats = true;
                _fbInviteStats = value;
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Reads fields until a Stop marker. A known ID with the expected Thrift type replaces the
        /// property through its setter, which raises the __isset flag. A known ID with another
        /// type, or an ID without a case such as 6, is passed over with TProtocolUtil.Skip so the
        /// stream stays aligned. Fields absent from the stream keep their earlier values.
        /// </summary>
        public void Read(TProtocol iprot) {
            iprot.ReadStructBegin();
            while(true) {
                TField field = iprot.ReadFieldBegin();
                if(field.Type == TType.Stop) {
                    break;
                }

                switch(field.ID) {
                    case 1:
                        if(field.Type == TType.Struct) {
                            UserStats = new UserStats();
                            UserStats.Read(iprot);
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if(field.Type == TType.Struct) {
                            Inventory = new Inventory();
                            Inventory.Read(iprot);
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if(field.Type == TType.Map) {
                            // Each read builds a new dictionary. If a key repeats in the stream,
                            // the last value wins because the indexer overwrites.
                            EquipmentByCharacterId = new Dictionary<string, EquippedGear>();
                            TMap gearMap = iprot.ReadMapBegin();
                            for(int i = 0; i < gearMap.Count; i++) {
                                string key = iprot.ReadString();
                                EquippedGear gear = new EquippedGear();
                                gear.Read(iprot);
                                EquipmentByCharacterId[key] = gear;
                            }
                            iprot.ReadMapEnd();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if(field.Type == TType.Map) {
                            MissionProgress = new Dictionary<int, MissionState>();
                            TMap missionMap = iprot.ReadMapBegin();
                            for(int i = 0; i < missionMap.Count; i++) {
                                int key = iprot.ReadI32();
                                MissionState state = new MissionState();
                                state.Read(iprot);
                                MissionProgress[key] = state;
                            }
                            iprot.ReadMapEnd();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if(field.Type == TType.List) {
                            // Entries are appended in stream order, so the wallet's order matches
                            // the order written.
                            Wallet = new List<CurrencyBalance>();
                            TList walletList = iprot.ReadListBegin();
                            for(int i = 0; i < walletList.Count; i++) {
                                CurrencyBalance balance = new CurrencyBalance();
                                balance.Read(iprot);
                                Wallet.Add(balance);
                            }
                            iprot.ReadListEnd();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if(field.Type == TType.Map) {
                            GachaOffers = new Dictionary<int, GachaOfferState>();
                            TMap offerMap = iprot.ReadMapBegin();
                            for(int i = 0; i < offerMap.Count; i++) {
                                int key = iprot.ReadI32();
                                GachaOfferState offer = new GachaOfferState();
                                offer.Read(iprot);
                                GachaOffers[key] = offer;
                            }
                            iprot.ReadMapEnd();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if(field.Type == TType.Map) {
                            GiftInbox = new Dictionary<string, Gift>();
                            TMap giftMap = iprot.ReadMapBegin();
                            for(int i = 0; i < giftMap.Count; i++) {
                                string key = iprot.ReadString();
                                Gift gift = new Gift();
                                gift.Read(iprot);
                                GiftInbox[key] = gift;
                            }
                            iprot.ReadMapEnd();
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 9:
                        if(field.Type == TType.Struct) {
                            FbInviteStats = new FacebookInviteStats();
                            FbInviteStats.Read(iprot);
                        } else {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    default:
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        /// <summary>
        /// Writes each field only when it is non-null and flagged in __isset, using the same IDs
        /// and types that Read expects, and ends with a Stop marker. One TField instance is reused
        /// and overwritten for every field.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("UserProfile");
            oprot.WriteStructBegin(struc);
            TField field = new TField();

            if(UserStats != null && __isset.userStats) {
                field.Name = "userStats";
                field.Type = TType.Struct;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                UserStats.Write(oprot);
                oprot.WriteFieldEnd();
            }

            if(Inventory != null && __isset.inventory) {
                field.Name = "inventory";
                field.Type = TType.Struct;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                Inventory.Write(oprot);
                oprot.WriteFieldEnd();
            }

            if(EquipmentByCharacterId != null && __isset.equipmentByCharacterId) {
                field.Name = "equipmentByCharacterId";
                field.Type = TType.Map;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                // The map header carries the key type, value type and entry count. The count must
                // match the number of key/value pairs written after it, so the dictionary must not
                // change during the write.
                oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, EquipmentByCharacterId.Count));
                foreach(string key in EquipmentByCharacterId.Keys) {
                    oprot.WriteString(key);
                    EquipmentByCharacterId[key].Write(oprot);
                }
                oprot.WriteMapEnd();
                oprot.WriteFieldEnd();
            }

            if(MissionProgress != null && __isset.missionProgress) {
                field.Name = "missionProgress";
                field.Type = TType.Map;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, MissionProgress.Count));
                foreach(int key in MissionProgress.Keys) {
                    oprot.WriteI32(key);
                    MissionProgress[key].Write(oprot);
                }
                oprot.WriteMapEnd();
                oprot.WriteFieldEnd();
            }

            if(Wallet != null && __isset.wallet) {
                field.Name = "wallet";
                field.Type = TType.List;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteListBegin(new TList(TType.Struct, Wallet.Count));
                foreach(CurrencyBalance balance in Wallet) {
                    balance.Write(oprot);
                }
                oprot.WriteListEnd();
                oprot.WriteFieldEnd();
            }

            if(GachaOffers != null && __isset.gachaOffers) {
                field.Name = "gachaOffers";
                field.Type = TType.Map;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, GachaOffers.Count));
                foreach(int key in GachaOffers.Keys) {
                    oprot.WriteI32(key);
                    GachaOffers[key].Write(oprot);
                }
                oprot.WriteMapEnd();
                oprot.WriteFieldEnd();
            }

            if(GiftInbox != null && __isset.giftInbox) {
                field.Name = "giftInbox";
                field.Type = TType.Map;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, GiftInbox.Count));
                foreach(string key in GiftInbox.Keys) {
                    oprot.WriteString(key);
                    GiftInbox[key].Write(oprot);
                }
                oprot.WriteMapEnd();
                oprot.WriteFieldEnd();
            }

            if(FbInviteStats != null && __isset.fbInviteStats) {
                field.Name = "fbInviteStats";
                field.Type = TType.Struct;
                field.ID = 9;
                oprot.WriteFieldBegin(field);
                FbInviteStats.Write(oprot);
                oprot.WriteFieldEnd();
            }

            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Struct fields are shown through their own ToString. Collections are appended as plain
        /// objects, so their text is whatever their ToString returns rather than a list of entries.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder("UserProfile(");
            sb.Append("UserStats: ");
            sb.Append(UserStats == null ? "<null>" : UserStats.ToString());
            sb.Append(",Inventory: ");
            sb.Append(Inventory == null ? "<null>" : Inventory.ToString());
            sb.Append(",EquipmentByCharacterId: ");
            sb.Append(EquipmentByCharacterId);
            sb.Append(",MissionProgress: ");
            sb.Append(MissionProgress);
            sb.Append(",Wallet: ");
            sb.Append(Wallet);
            sb.Append(",GachaOffers: ");
            sb.Append(GachaOffers);
            sb.Append(",GiftInbox: ");
            sb.Append(GiftInbox);
            sb.Append(",FbInviteStats: ");
            sb.Append(FbInviteStats == null ? "<null>" : FbInviteStats.ToString());
            sb.Append(")");
            return sb.ToString();
        }
        #endregion

        [Serializable]
        public struct Isset {
            public bool userStats;
            public bool inventory;
            public bool equipmentByCharacterId;
            public bool missionProgress;
            public bool wallet;
            public bool gachaOffers;
            public bool giftInbox;
            public bool fbInviteStats;
        }
    }

}
