/*
 * Builds game analytics events as LitJson dictionaries and hands each one to
 * AnalyticsReporter.ReportGameEvent, covering load timing, stage start and end, revives, gear,
 * characters, gacha, promos, popups and social requests. On Awake it registers
 * AddPlayerStateCallback with the reporter, which fills a player-state object from the user
 * profile and data model, and it unregisters that callback on OnDestroy. Gear and characters are
 * reported as composed id strings built from profile and data-model lookups rather than raw
 * instance ids. Load timing uses the shared loadTaskStartTimes map: the start methods return a
 * generated id that callers must pass back to the progress and end methods.
 */
using UnityEngine;
using ThriftProtocol;
using System;
using System.Collections.Generic;
using LitJson;
using ThriftDataModel;

public class TF2Analytics : Singleton<TF2Analytics>
{
	/// <summary>
	/// Resolves the gear's analytics id once, in the constructor, through the singleton's
	/// GetGearAnalyticsId. The stored string therefore reflects the gear's name, rarity and level
	/// at construction time, and GearSell reports that stored value. Later changes to the gear
	/// don't alter it.
	/// </summary>
	public class GearAnalyticsId {
		private string _analyticsId;
		private string _gearInstanceId;
		private GearType _gearType;

		public GearAnalyticsId(string gearInstanceId, GearType gearType) {
			_gearInstanceId = gearInstanceId;
			_gearType = gearType;
			_analyticsId = Singleton<TF2Analytics>.Instance.GetGearAnalyticsId(gearInstanceId, gearType);
		}

		public string analyticsId {
			get { return _analyticsId; }
		}

		public string gearInstanceId {
			get { return _gearInstanceId; }
		}

		public GearType gearType {
			get { return _gearType; }
		}
	}
	
	/// <summary>
	/// Zero point for FromMillisecondsSinceUnixEpoch; it is marked UTC, so the results are UTC
	/// times too.
	/// </summary>
	private readonly static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Maps a data-model item name to its item key, filled lazily by itemIdForItemName. Only names
	/// that were found are stored.
	/// </summary>
	private Dictionary<string, int> itemNameCache = new Dictionary<string, int>();
	/// <summary>
	/// Start times in seconds from Time.realtimeSinceStartup, keyed by the task and subtask ids
	/// from CreateInstanceId; tasks and subtasks share this one map.
	/// </summary>
	private Dictionary<string, float> loadTaskStartTimes = new Dictionary<string, float>();

	/// <summary>
	/// Registration lets the reporter call AddPlayerStateCallback to enrich its player-state
	/// payload; OnDestroy removes it so the reporter stops calling into a destroyed instance.
	/// </summary>
	private void Awake()
	{
		AnalyticsReporter.Instance.RegisterAddPlayerStateCallback(AddPlayerStateCallback);
	}

	private void OnDestroy()
	{
		AnalyticsReporter.Instance.UnregisterAddPlayerStateCallback(AddPlayerStateCallback);
	}

	/// <summary>
	/// Adds the milliseconds to UnixEpoch, so 86,400,000 gives a time exactly one day after it.
	/// </summary>
	public static DateTime FromMillisecondsSinceUnixEpoch(long milliseconds) {
		return UnixEpoch.AddMilliseconds((double)milliseconds);
	}

	public enum GearType {
		Unknown,
		Melee,
		Ranged,
		Armor
	};

	/// <summary>
	/// Concatenates server timestamp, user id and extraData with no separators: timestamp "1000",
	/// user "42" and extra "ActionGame" give "100042ActionGame". Two calls in the same server tick
	/// with the same extraData yield the same id.
	/// </summary>
	private string CreateInstanceId(string extraData)
	{
		string userId = UserProfileManager.Instance.UserProfile.UserStats.UserId.ToString();
		string timestamp = TimeUtility.ServerTs.ToString();

		return timestamp + userId + extraData;
	}

	/// <summary>
	/// Looks the name up in the cache first, otherwise scans every data-model item for an exact,
	/// case-sensitive name match and caches the first hit. A name with no match is not cached, so
	/// each later call rescans the items and again returns -1.
	/// </summary>
	private int itemIdForItemName(string itemName)
	{
		if(!itemNameCache.ContainsKey(itemName))
		{
			foreach(KeyValuePair<int, Item> itemPair in DataModelManager.Instance.DataModel.Items)
			{
				if(string.Equals(itemPair.Value.Name, itemName))
				{
					itemNameCache.Add(itemName ,itemPair.Key);
					break;
				}
			}
		}
		
		if(itemNameCache.ContainsKey(itemName))
			return itemNameCache[itemName];
			
		return -1;
	}

	/// <summary>
	/// Passes playerState back untouched when it, the profile or the inventory is null. Otherwise
	/// it adds keys to the same object and returns it. Every later section reads UserProfile and
	/// Inventory directly, so those two null checks guard all of them.
	/// </summary>
	private JsonData AddPlayerStateCallback(JsonData playerState) {
		if(playerState == null || 
		   UserProfileManager.Instance.UserProfile == null || 
		   UserProfileManager.Instance.UserProfile.Inventory == null)
			return playerState;

		int i = 0;
		// Keys follow dictionary enumeration order, so with three characters the keys are
		// characterid_00 to characterid_02. The index-to-character pairing isn't tied to any
		// particular character.
		foreach(KeyValuePair<string, ThriftProtocol.Character> characterPair in UserProfileManager.Instance.UserProfile.Inventory.CharacterMap)
		{
			playerState["characterid_" + i.ToString("D2")] = GetCharacterAnalyticsId(characterPair.Key);
			++i;
		}

		foreach(CurrencyBalance balance in UserProfileManager.Instance.UserProfile.Wallet)
		{
			// An unmatched currency name yields -1, which "D3" formats as "-001", so every
			// unmatched balance writes the same key "item_-001" and the last one wins.
			playerState["item_"+itemIdForItemName(balance.CurrencyName).ToString("D3")] = balance.Balance;
		}

		#region armor rarity counts
		// Counts owned armor per definition rarity. Rarities 2, 2 and 5 give armorRarity_2 = 2 and
		// armorRarity_5 = 1; "D1" adds no padding, so rarity 12 becomes "12". Rarities with no
		// items get no key.
		Dictionary<int, int> rarityMap = new Dictionary<int, int>();
		foreach(KeyValuePair<string, ThriftProtocol.Armor> armorPair in UserProfileManager.Instance.UserProfile.Inventory.ArmorMap)
		{
			int rarity = DataModelManager.Instance.DataModel.ArmorDefinitionForId(armorPair.Value.DefinitionId).Rarity;
			if(!rarityMap.ContainsKey(rarity))
				rarityMap.Add(rarity, 1);
			else
				rarityMap[rarity]++;
		}

		foreach(KeyValuePair<int, int> rareItem in rarityMap)
			playerState["armorRarity_"+rareItem.Key.ToString("D1")] = rareItem.Value;
		#endregion

		#region ranged rarity counts
		// Same counting as for armor, reusing the variable with a fresh map so the counts don't
		// mix.
		rarityMap = new Dictionary<int, int>();
		foreach(KeyValuePair<string, RangedWeapon> rangedPair in UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap)
		{
			int rarity = DataModelManager.Instance.DataModel.RangedWeaponDefinitionForId(rangedPair.Value.DefinitionId).Rarity;
			if(!rarityMap.ContainsKey(rarity))
				rarityMap.Add(rarity, 1);
			else
				rarityMap[rarity]++;
		}

		foreach(KeyValuePair<int, int> rareItem in rarityMap)
			playerState["rangedRarity_"+rareItem.Key.ToString("D1")] = rareItem.Value;
		#endregion

		#region melee rarity counts
		// Same counting again, for melee weapons.
		rarityMap = new Dictionary<int, int>();
		foreach(KeyValuePair<string, MeleeWeapon> meleePair in UserProfileManager.Instance.UserProfile.Inventory.MeleeWeaponMap)
		{
			int rarity = DataModelManager.Instance.DataModel.MeleeWeaponDefinitionForId(meleePair.Value.DefinitionId).Rarity;
			if(!rarityMap.ContainsKey(rarity))
				rarityMap.Add(rarity, 1);
			else
				rarityMap[rarity]++;
		}

		foreach(KeyValuePair<int, int> rareItem in rarityMap)
			playerState["meleeRarity_"+rareItem.Key.ToString("D1")] = rareItem.Value;
		#endregion

		// Stays empty when UserStats is null, so createDate is always present as a string.
		string createDate = string.Empty;
		if(UserProfileManager.Instance.UserProfile.UserStats != null)
			createDate += UserProfileManager.Instance.UserProfile.UserStats.CreatedAt.ToString();
		playerState["createDate"] = createDate;

		int numStages = 0;
		if(UserProfileManager.Instance.UserProfile.MissionProgress != null)
			numStages = UserProfileManager.Instance.UserProfile.MissionProgress.Count;
		playerState["num_stages"] = numStages;

		int highestStage = 0;
		int starCount = 0;
		// Every mission key in MissionProgress must exist in DataModel.Missions, or the indexer
		// throws. highest_stage counts progressed missions whose CharacterReqId is negative; it is
		// a count, not the largest id.
		if(UserProfileManager.Instance.UserProfile.MissionProgress != null)
		foreach(KeyValuePair<int, MissionState> missionStatePair in UserProfileManager.Instance.UserProfile.MissionProgress)
		{
			starCount += missionStatePair.Value.Stars;
			if(DataModelManager.Instance.DataModel.Missions[missionStatePair.Key].CharacterReqId < 0)
				++highestStage;
		}
		playerState["highest_stage"] = highestStage;
		playerState["starCount"] = starCount;
		playerState["starNum"] = UserProfileManager.Instance.UserProfile.CurrentStars();

		int facebookConnected = 0;
		if (UserProfileManager.Instance.UserProfile.UserStats != null) {
			string facebookId = UserProfileManager.Instance.UserProfile.UserStats.FacebookId;
			// Reports 1 only for a non-null, non-empty FacebookId, and 0 also when UserStats is
			// null.
			facebookConnected = (facebookId != null && facebookId.Length > 0) ? 1 : 0;
		}
		playerState["isfbconnected"] = facebookConnected;
		playerState["isAmazon"] = 0;

		return playerState;
	}
	
	#region helper functions
	/// <summary>
	/// Default gear short-circuits to "default" plus the enum name, e.g. "defaultMelee". Otherwise
	/// it returns name_rarity_level with rarity padded to two digits and level to three: name
	/// "Blade", rarity 3 and level 7 give "Blade_03_007". GearType.Unknown matches no case and
	/// yields "Unknown_Rarity_Level".
	/// </summary>
	private string GetGearAnalyticsId(string gearInstanceId, GearType gearType) {
		Log.Debug("Analytics - GetGearAnalyticsId(" + gearInstanceId + ", " + gearType.ToString() + ")");
		string gearAnalyticsId = "unknown";

		// if default, then send default
		if (gearInstanceId == SharedConstants.DefaultGearId) {
			gearAnalyticsId = "default" + gearType.ToString();
			Log.Debug("Analytics - GetGearAnalyticsId() - gearAnalyticsId:" + gearAnalyticsId);
			return gearAnalyticsId;
		}

		string gearName = "Unknown";
		string gearRarity = "Rarity";
		string gearLevel = "Level";

		// variables for retrieving gear data
		int gearDefinitionId;
		MeleeWeapon meleeWeapon;
		RangedWeapon rangedWeapon;
		ThriftProtocol.Armor armor;

		switch (gearType) {
		case GearType.Melee:
			// Relies on the profile resolving the instance id to a weapon and on the definition id
			// being a key of WeaponsMelee; each lookup is used without a null or key check.
			meleeWeapon = UserProfileManager.Instance.UserProfile.MeleeWeaponForId(gearInstanceId);
			gearDefinitionId = meleeWeapon.DefinitionId;
			gearName = DataModelManager.Instance.DataModel.WeaponsMelee[gearDefinitionId].Name;
			gearRarity = DataModelManager.Instance.DataModel.WeaponsMelee[gearDefinitionId].Rarity.ToString("D2");
			gearLevel = meleeWeapon.Level.ToString("D3");
			break;
				
		case GearType.Ranged:
			rangedWeapon = UserProfileManager.Instance.UserProfile.RangedWeaponForId(gearInstanceId);
			gearDefinitionId = rangedWeapon.DefinitionId;
			gearName = DataModelManager.Instance.DataModel.WeaponsRanged[gearDefinitionId].Name;
			gearRarity = DataModelManager.Instance.DataModel.WeaponsRanged[gearDefinitionId].Rarity.ToString("D2");
			gearLevel = rangedWeapon.Level.ToString("D3");
			break;

		case GearType.Armor:
			armor = UserProfileManager.Instance.UserProfile.ArmorForId(gearInstanceId);
			gearDefinitionId = armor.DefinitionId;
			gearName = DataModelManager.Instance.DataModel.Armor[gearDefinitionId].Name;
			gearRarity = DataModelManager.Instance.DataModel.Armor[gearDefinitionId].Rarity.ToString("D2");
			gearLevel = armor.Level.ToString("D3");
			break;
		}

		gearAnalyticsId = gearName + "_" + gearRarity + "_" + gearLevel;

		Log.Debug("Analytics - GetGearAnalyticsId() - gearAnalyticsId:" + gearAnalyticsId);
		return gearAnalyticsId;
	}

	/// <summary>
	/// Composes name_evo_level with both numbers padded to two digits: evo 1 and level 15 give
	/// "Name_01_15". The instance id has to resolve through both DefinitionIdForCharacter and
	/// CharacterForId.
	/// </summary>
	private string GetCharacterAnalyticsId(string characterInstanceId) {
		Log.Debug("Analytics - GetCharacterAnalyticsId(" + characterInstanceId + ")");
		int characterDefinitionId = UserProfileManager.Instance.UserProfile.DefinitionIdForCharacter(characterInstanceId);
		var characterDefinition = DataModelManager.Instance.DataModel.Characters[characterDefinitionId];

		string unit = characterDefinition.CharacterName;
		string evo = UserProfileManager.Instance.UserProfile.CharacterForId(characterInstanceId).EvoCount.ToString("D2");
		string level = UserProfileManager.Instance.UserProfile.CharacterForId(characterInstanceId).Level.ToString("D2");

		string characterAnalyticsId = unit + "_" + evo + "_" + level;

		Log.Debug("Analytics - GetCharacterAnalyticsId() - characterAnalyticsId:" + characterAnalyticsId);
		return characterAnalyticsId;
	}
	
	/// <summary>
	/// Removing before Add keeps Add from throwing on a reused id; a repeated start simply restarts
	/// the clock.
	/// </summary>
	private void StartLoadTask(string loadTaskInstanceId)
	{
		if(loadTaskStartTimes.ContainsKey(loadTaskInstanceId))
		{
			loadTaskStartTimes.Remove(loadTaskInstanceId);
		}
		loadTaskStartTimes.Add(loadTaskInstanceId, Time.realtimeSinceStartup);
	}
	
	/// <summary>
	/// Reads the elapsed time without removing the entry, so repeated progress reports grow over
	/// time. An unknown id starts from "now" and reports 0.
	/// </summary>
	private float ProgressOnLoadTask(string loadTaskInstanceId)
	{
		float loadTimeSeconds = Time.realtimeSinceStartup;
		if(loadTaskStartTimes.ContainsKey(loadTaskInstanceId))
		{
			loadTimeSeconds = loadTaskStartTimes[loadTaskInstanceId];
		}
		return Time.realtimeSinceStartup - loadTimeSeconds;
	}
	
	/// <summary>
	/// Returns the elapsed seconds and drops the entry. A second end call for the same id, or an id
	/// never started, reports 0.
	/// </summary>
	private float EndLoadTask(string loadTaskInstanceId)
	{
		float loadTimeSeconds = Time.realtimeSinceStartup;
		if(loadTaskStartTimes.ContainsKey(loadTaskInstanceId))
		{
			loadTimeSeconds = loadTaskStartTimes[loadTaskInstanceId];
			loadTaskStartTimes.Remove(loadTaskInstanceId);
		}
		return Time.realtimeSinceStartup - loadTimeSeconds;
	}
	#endregion
	
	#region generic analytics
	public enum LoadType {
		LoadingScreen,
		ActionGame
	}

	public enum LoadSubtype {
		Characters,
		MeleeWeapons,
		RangedWeapons,
		Tech,
		DefaultGear,
		MissionMap,
		QueueBackground,
		Enemies,
		Environment,
		Character,
		MeleeWeapon,
		RangedWeapon
	};
	
	/// <summary>
	/// Generates the task id from the load type, starts its timer, reports LOAD_START and returns
	/// the id. The caller must keep that id for LoadEnded and the subtask methods.
	/// </summary>
	public string LoadStarted(LoadType loadType, bool isNewUser) {
		JsonData parms = JsonData.JsonDataAsDictionary();

		string type = loadType.ToString();
		string task_id = CreateInstanceId(type);
		
		parms["type"] = type;
		parms["task_id"] = task_id;
		parms["is_new_user"] = isNewUser;
		
		StartLoadTask(task_id);

		AnalyticsReporter.Instance.ReportGameEvent("LOAD_START", parms);
		return task_id;
	}
	
	/// <summary>
	/// time_taken is seconds since LoadStarted for this id, or 0 when the id is unknown or already
	/// ended.
	/// </summary>
	public void LoadEnded(string loadTaskInstanceId, bool isNewUser) {
		JsonData parms = JsonData.JsonDataAsDictionary();
		
		float time_taken = EndLoadTask(loadTaskInstanceId);
		
		parms["task_id"] = loadTaskInstanceId;
		parms["is_new_user"] = isNewUser;
		parms["time_taken"] = time_taken;
		
		AnalyticsReporter.Instance.ReportGameEvent("LOAD_END", parms);
	}
	
	/// <summary>
	/// Subtasks get their own id and timer in the shared map. The parent task id is only reported
	/// here, not checked or timed.
	/// </summary>
	public string LoadSubtaskStarted(string loadTaskInstanceId, LoadSubtype loadSubtype) {
		JsonData parms = JsonData.JsonDataAsDictionary();
		
		string subtype = loadSubtype.ToString();
		string subtask_id = CreateInstanceId(subtype);

		parms["subtype"] = subtype;
		parms["task_id"] = loadTaskInstanceId;
		parms["subtask_id"] = subtask_id;

		StartLoadTask(subtask_id);
		
		AnalyticsReporter.Instance.ReportGameEvent("LOAD_SUBTASK_START", parms);
		return subtask_id;
	}
	
	/// <summary>
	/// Uses only the subtask id for timing; loadTaskInstanceId goes into the payload unchanged.
	/// </summary>
	public void LoadSubtaskInProgress(string loadTaskInstanceId, string loadSubtaskInstanceId) {
		JsonData parms = JsonData.JsonDataAsDictionary();
		
		float time_taken = ProgressOnLoadTask(loadSubtaskInstanceId);
		
		parms["task_id"] = loadTaskInstanceId;
		parms["subtask_id"] = loadSubtaskInstanceId;
		parms["time_taken"] = time_taken;
		
		AnalyticsReporter.Instance.ReportGameEvent("LOAD_SUBTASK_PROGRESS", parms);
	}

	public void LoadSubtaskEnded(string loadTaskInstanceId, string loadSubtaskInstanceId) {
		JsonData parms = JsonData.JsonDataAsDictionary();
		
		float time_taken = EndLoadTask(loadSubtaskInstanceId);
		
		parms["task_id"] = loadTaskInstanceId;
		parms["subtask_id"] = loadSubtaskInstanceId;
		parms["time_taken"] = time_taken;
		
		AnalyticsReporter.Instance.ReportGameEvent("LOAD_SUBTASK_END", parms);
	}
	#endregion
	
	#region specific game analytics
	
	/// <summary>
	/// Equips the current character's assigned gear into a GearSet and computes max HP and melee
	/// and ranged damage through PlayerInventory. It reports them with composed character and gear
	/// ids and returns a new stage instance id, which the caller later passes to StageEnd.
	/// MissionDefinitionForId must return a mission, since EnergonReq is read from it.
	/// </summary>
	public string StageStart(int missionId, 
		               int objectiveNum, 
		               bool firstAttempt)
	{
		Log.Debug("Analytics - StageStart(" + missionId.ToString() + ")");
		JsonData parms = JsonData.JsonDataAsDictionary();
		
		DataModel dataModel = DataModelManager.Instance.DataModel;
		ThriftDataModel.Mission mission = dataModel.MissionDefinitionForId(missionId);
		
		ThriftProtocol.Character character = UserProfileManager.Instance.UserProfile.CurrentCharacter;
		string characterInstanceId = character.InstanceId;
		
		string meleeWeaponInstanceId = UserProfileManager.Instance.UserProfile.MeleeWeaponInstanceIdForCharacterInstanceId(characterInstanceId);
		string rangedWeaponInstanceId = UserProfileManager.Instance.UserProfile.RangedWeaponInstanceIdForCharacterInstanceId(characterInstanceId);
		string armorInstanceId = UserProfileManager.Instance.UserProfile.ArmorInstanceIdForCharacterInstanceId(characterInstanceId);
		
		int characterDefinitionId = character.DefinitionId;
		
		MeleeWeapon meleeWeapon = PlayerInventory.GetMeleeWeaponForId(meleeWeaponInstanceId, characterDefinitionId);
		RangedWeapon rangedWeapon = PlayerInventory.GetRangedWeaponForId(rangedWeaponInstanceId, characterDefinitionId);
		ThriftProtocol.Armor armor = PlayerInventory.GetArmorForId(armorInstanceId, characterDefinitionId);

		// simultate the player setting the character's gear
		PlayerInventory.GearSet gearSet = new PlayerInventory.GearSet(meleeWeapon, rangedWeapon, armor);

		float hp = PlayerInventory.GetMaxHP(character, gearSet);	
		float meleeDmg = PlayerInventory.GetMeleeDamageAmount(character, meleeWeapon);
		float rangedDmg = PlayerInventory.GetRangedDamageAmount(character, rangedWeapon);
		
		string analyticsMissionId = missionId.ToString();
		// The id embeds the mission id as extra data, e.g. "100042" plus "7" gives "1000427" for
		// mission 7.
		string stageInstanceId = CreateInstanceId(analyticsMissionId);

		parms["stageId"] = missionId;
		parms["stageInstanceId"] = stageInstanceId;
		
		parms["characterId"] = GetCharacterAnalyticsId(characterInstanceId);
		parms["meleeEquipped"] = GetGearAnalyticsId(meleeWeaponInstanceId, GearType.Melee);
		parms["rangedEquipped"] = GetGearAnalyticsId(rangedWeaponInstanceId, GearType.Ranged);
		parms["armorEquipped"] = GetGearAnalyticsId(armorInstanceId, GearType.Armor);

		parms["objectiveNum"] = objectiveNum;
		parms["firstAttempt"] = firstAttempt;			
		parms["characterSpecific"] = PlayerInventory.IsCharacterSpecificMission(mission);			
			
		parms["dpMelee"] = meleeDmg;
		parms["dpRanged"] = rangedDmg;
		parms["hp"] = hp;
		parms["energonCost"] = mission.EnergonReq;
		parms["isBoss"] = dataModel.IsBossMission(mission);

		AnalyticsReporter.Instance.ReportGameEvent("STAGESTART", parms);
		return stageInstanceId;
	}

	public void StageEnd(int missionId, 
		         int objectiveNum, 
		         string stageInstanceId, 
		         int levelScore, 
		         bool playerAborted, 
		         bool error, 
		         ThriftProtocol.Mission.PlayerMissionStats playerStats,
		         ThriftProtocol.Mission.MissionFinishResponse missionResponse)
	{
		// playerStats is dereferenced here and below, so StageEnd needs a non-null playerStats;
		// missionResponse may be null.
		string logMessage = "Analytics - StageEnd(missionId:" + missionId + "' objectiveNum:" + objectiveNum + "' stageInstanceId:" + stageInstanceId +  ", levelScore:" + 
			levelScore + ", playerAborted:" + playerAborted + "' error:" + error + "' playerStats:" + playerStats.ToString();
		if(missionResponse != null)
			logMessage += ", missionResponse:" + missionResponse.ToString() + ")";
		Debug.Log(logMessage);

        JsonData parms = JsonData.JsonDataAsDictionary();
        
        // Checks run in priority order: error beats abort, abort beats a successful response, and
        // only then does PlayerDied split survive from lose. A null response with a live player
        // reports "survive".
        string result = "unknown";
        if (error) {
            result = "error";
        } else if (playerAborted) {
            result = "abort";
        } else if (missionResponse != null && missionResponse.MissionSuccess) {
            result = "win";
        } else if (!playerStats.PlayerDied) {
            result = "survive"; // aka "loss because time ran out"
        } else {
            result = "lose";
        }

		parms["stageid"] = missionId;
		parms["stageInstanceId"] = stageInstanceId;
		parms["objectiveNum"] = objectiveNum;
        parms["result"] = result;
        
        parms["waveCount"] = EnemySpawner.instance.waveCount;
        parms["lastEnemyId"] = EnemySpawner.instance.lastEnemyId;
        
        parms["meleeAttacks"] = playerStats.MeleeAttacks;
        parms["rangedAttacks"] = playerStats.RangedAttacks;
        parms["meleeKills"] = playerStats.MeleeKills;
        // Ranged kills are not counted directly but derived: 12 total kills with 5 melee kills
        // report 7.
        parms["rangedKills"] = playerStats.TotalKills - playerStats.MeleeKills;
        
        parms["kills"] = playerStats.TotalKills;
        parms["sparks"] = playerStats.SparksCollected;
        
        // Without a response, gold, xpGained and all reward keys are left out of the event
        // entirely. With one, a missing reward is reported as id "none" and count 0.
        if (missionResponse != null)
        {
            parms["gold"] = missionResponse.SoftCurrencyGained;

			parms["xpGained"] = missionResponse.XpGained;
            
            if (missionResponse.MissionReward != null) {
                parms["reward_1_id"] = missionResponse.MissionReward.ItemId;
                parms["reward_1_count"] = missionResponse.MissionReward.Amount;
            }
            else
            {
                parms["reward_1_id"] = "none";
                parms["reward_1_count"] = 0;
            }

            if (missionResponse.ObjectiveReward != null) {
                parms["reward_0_id"] = missionResponse.ObjectiveReward.ItemId;
                parms["reward_0_count"] = missionResponse.ObjectiveReward.Amount;
            }
            else
            {
                parms["reward_0_id"] = "none";
                parms["reward_0_count"] = 0;
            }
        }
        
        parms["score"] = levelScore;
        // Reads live scene singletons, so EnemySpawner.instance and PlayerController.instance must
        // still exist when StageEnd runs.
        parms["hpRemain"] = PlayerController.instance.GetCurrentHP();
        
        AnalyticsReporter.Instance.ReportGameEvent("STAGEEND", parms);

		// STAGECLEAR follows STAGEEND only when objective number 3 succeeds.
		if(objectiveNum == 3 && missionResponse != null && missionResponse.MissionSuccess) {
			StageClear(missionId);
		}

		// after this method is called, the mission response is consumed and
		// character information is updated (like xp), so it's too late to
		// do this check after the StageEnd method in MissionCompletePopup
		if (missionResponse != null && missionResponse.LevelUp)
		{
			// get level before mission
			ThriftProtocol.Character currentCharacter = UserProfileManager.Instance.UserProfile.CurrentCharacter;
			// Walks down from the level below the current one to the first level whose
			// CumulativeXP is below the pre-mission xp, and reports the level after it. Take level
			// 5 and pre-mission xp 300 with CumulativeXP[4] = 400 and CumulativeXP[3] = 250: index
			// 4 fails, index 3 breaks, so startLevel + 1 = 4. If no index matches, the loop ends
			// at -1 and 0 is reported.
			int xp = currentCharacter.Xp - missionResponse.XpGained;
			int startLevel = currentCharacter.Level - 1;
			for(; startLevel >= 0; --startLevel)
			{
				if(DataModelManager.Instance.DataModel.CharacterXP[startLevel].CumulativeXP < xp)
				{
					break;
				}
			}
			CharacterLevelUp(startLevel+1, currentCharacter.InstanceId);
		}
	}

	public void StageClear(int missionId)
	{
		Log.Debug("Analytics - StageClear(missionId:" + missionId + ")");
		JsonData parms = JsonData.JsonDataAsDictionary();
		
		parms["stageid"] = missionId;
		
		AnalyticsReporter.Instance.ReportGameEvent("STAGECLEAR", parms);
	}

	public void WorldEnd()
	{
	}

	/// <summary>
	/// Takes the stage from MissionManager's last stage instance id rather than a parameter, so it
	/// reports whatever stage was last recorded there.
	/// </summary>
	public void ReviveStart()
	{
		JsonData parms = JsonData.JsonDataAsDictionary();		
		parms["stageid"] = MissionManager.Instance.missionId;
		parms["stageinstanceid"] = MissionManager.Instance.lastStageInstanceId;
		AnalyticsReporter.Instance.ReportGameEvent("REVIVESTART", parms);
	}

	/// <summary>
	/// Currency fields are added only when revived is true. The currency name is resolved through
	/// itemIdForItemName, so an unknown or default empty name reports currencyid -1.
	/// </summary>
	public void ReviveEnd(bool revived, string currencyName = "", int currencyCount = 0)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["stageid"] = MissionManager.Instance.missionId;
		parms["stageinstanceid"] = MissionManager.Instance.lastStageInstanceId;
		parms["revive"] = revived;
		if(revived)
		{
			int currencyId = itemIdForItemName(currencyName);
			parms["currencyid"] = currencyId;
			parms["currencycount"] = currencyCount;
		}

		AnalyticsReporter.Instance.ReportGameEvent("REVIVEEND", parms);
	}

	/// <summary>
	/// Both gear ids are resolved at call time, so the start id reflects the old gear's current
	/// level. GearType.Unknown is sent as "Unknown" here.
	/// </summary>
	public void GearEquip(string startGearInstanceId, string endGearInstanceId, GearType gearType, string characterInstanceId)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["startGearId"] = GetGearAnalyticsId(startGearInstanceId, gearType);
		parms["endGearId"] = GetGearAnalyticsId(endGearInstanceId, gearType);
		
		string type = "Unknown";
		if(gearType == GearType.Melee)
			type = "melee";
		else if(gearType == GearType.Ranged)
			type = "ranged";
		else if(gearType == GearType.Armor)
			type = "armor";
		
		parms["gearType"] = type;
		parms["characterId"] = GetCharacterAnalyticsId(characterInstanceId);
		
		AnalyticsReporter.Instance.ReportGameEvent("EQUIP", parms);
	}

	/// <summary>
	/// Uses lowercase "unknown" for GearType.Unknown, unlike GearEquip.
	/// </summary>
	public void GearUpgrade(string gearInstanceId, GearType gearType, int gold)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["gearId"] = GetGearAnalyticsId(gearInstanceId, gearType);
		
		string type = "unknown";
		if(gearType == GearType.Melee)
			type = "melee";
		else if(gearType == GearType.Ranged)
			type = "ranged";
		else if(gearType == GearType.Armor)
			type = "armor";
		
		parms["gearType"] = type;
		parms["gold"] = gold;
		
		AnalyticsReporter.Instance.ReportGameEvent("UPGRADE", parms);
	}

	/// <summary>
	/// Uses the id captured when gearAnalyticsId was constructed instead of resolving the gear now.
	/// </summary>
	public void GearSell(GearAnalyticsId gearAnalyticsId, int cost)
	{
		Log.Debug("Analytics - GearSell(gearAnalyticsId:" + gearAnalyticsId.ToString() + ", cost:" + cost + ")");
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["base_id"] = gearAnalyticsId.analyticsId;
		
		parms["gold"] = cost;
		
		AnalyticsReporter.Instance.ReportGameEvent("SELL", parms);
	}

	public void CharacterEvolve(string characterInstanceId)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["characterId"] = GetCharacterAnalyticsId(characterInstanceId);
		
		AnalyticsReporter.Instance.ReportGameEvent("EVOLVE", parms);
	}

	/// <summary>
	/// originalLevel is passed in; StageEnd derives it from the xp table because by then the
	/// character already holds the new level.
	/// </summary>
	public void CharacterLevelUp(int originalLevel, string characterInstanceId)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["characterId"] = GetCharacterAnalyticsId(characterInstanceId);
		parms["startLevel"] = originalLevel;
		
		AnalyticsReporter.Instance.ReportGameEvent("LEVELUP", parms);
	}

	public void CharacterUnlock(string characterInstanceId)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["characterId"] = GetCharacterAnalyticsId(characterInstanceId);
		
		AnalyticsReporter.Instance.ReportGameEvent("UNLOCK", parms);
	}

	/// <summary>
	/// Results are numbered across all three lists in order, melee first, then ranged, then armor.
	/// Two melee ids and one armor id give result_00_id and result_01_id for melee and result_02_id
	/// for armor. A null list is skipped without breaking the numbering.
	/// </summary>
	public void Gacha(int gachaId, int gachaOfferId, int currencyId, int offerPrice, 
	                  List<string> meleeWeaponIds, List<string> rangedWeaponIds, List<string> armorIds)
	{
		Log.Debug("Analytics - Gacha(gachaId:" + gachaId + ", gachaOfferId:" + gachaOfferId + ", currencyId:" + currencyId + ", offerPrice:" + 
			offerPrice + ", meleeWeaponIds:" + (meleeWeaponIds == null ? "none" : meleeWeaponIds.ToString()) + ", rangedWeaponIds:" + 
			(rangedWeaponIds == null ? "none" : rangedWeaponIds.ToString()) + ", armorIds:" + (armorIds == null ? "none" : armorIds.ToString()) + ")");

		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["gachaId"] = gachaId;
		parms["gachaOfferId"] = gachaOfferId;
		parms["currencyId"] = currencyId;
		parms["offerPrice"] = offerPrice;
		
		int itemNumber = 0;
		
		if(meleeWeaponIds != null)
		foreach(string meleeWeaponId in meleeWeaponIds)
		{
			parms["result_" + itemNumber.ToString("D2") + "_id"] = GetGearAnalyticsId(meleeWeaponId, GearType.Melee);
			++itemNumber;
		}
		
		if(rangedWeaponIds != null)
		foreach(string rangedWeaponId in rangedWeaponIds)
		{
			parms["result_" + itemNumber.ToString("D2") + "_id"] = GetGearAnalyticsId(rangedWeaponId, GearType.Ranged);
			++itemNumber;
		}
		
		if(armorIds != null)
		foreach(string armorId in armorIds)
		{
			parms["result_" + itemNumber.ToString("D2") + "_id"] = GetGearAnalyticsId(armorId, GearType.Armor);
			++itemNumber;
		}
		
		AnalyticsReporter.Instance.ReportGameEvent("GACHA", parms);
	}

	public void BuyItem()
	{
	}

	/// <summary>
	/// Item types not listed here, and any added later, are sent as "unknown".
	/// </summary>
	private string ItemTypeToString(ItemType itemType) {
		switch (itemType) {
		case ItemType.Armor:
			return "armor";

		case ItemType.Boost:
			return "boost";

		case ItemType.Character:
			return "character";

		case ItemType.Currency:
			return "currency";
				
		case ItemType.MeleeWeapon:
			return "meleeweapon";
				
		case ItemType.RangedWeapon:
			return "rangedweapon";

		default:
			return "unknown";
		}
	}

	/// <summary>
	/// item_id and qty are reported exactly as passed; only the type is mapped to a string.
	/// </summary>
	public void ItemClaim(int itemId, ItemType itemType, int quantity)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();

		parms["item_id"] = itemId;
		parms["type"] = ItemTypeToString(itemType);
		parms["qty"] = quantity;

		AnalyticsReporter.Instance.ReportGameEvent("ITEMCLAIM", parms);
	}

	/// <summary>
	/// Null name or url is replaced with an empty string so the payload always carries both keys.
	/// </summary>
	public void PromoButtonClick(int buttonNum, string buttonName, string buttonUrl)
	{
		Log.Debug("Analytics - PromoButtonClick(buttonNum:" + buttonNum + ", buttonName:" + buttonName + ", buttonUrl:" + buttonUrl + ")");
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["buttonNum"] = buttonNum;
		parms["name"] = buttonName != null ? buttonName : string.Empty;
		parms["url"] = buttonUrl != null ? buttonUrl : string.Empty ;
		AnalyticsReporter.Instance.ReportGameEvent("PROMO", parms);
	}

	public void PromoButtonClickThru(int buttonNum, string buttonName, string buttonUrl, string clickThroughUrl)
	{
		Log.Debug("Analytics - PromoButtonClickThru(buttonNum:" + buttonNum + ", buttonName:" + buttonName + ", buttonUrl:" + buttonUrl + ", clickThroughUrl:" + clickThroughUrl + ")");
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["buttonNum"] = buttonNum;
		parms["name"] = buttonName != null ? buttonName : string.Empty;
		parms["startUrl"] = buttonUrl != null ? buttonUrl : string.Empty;
		parms["endUrl"] = clickThroughUrl != null ? clickThroughUrl : string.Empty;
		
		AnalyticsReporter.Instance.ReportGameEvent("CLICKTHRU", parms);
	}

	/// <summary>
	/// The call is logged before the null check, but a null popupName then returns without
	/// reporting, so the later null fallback for the name never applies.
	/// </summary>
	public void PopupDisplayed(string popupName, string popupId, string popupInfo)
	{
		Log.Debug("Analytics - PopupDisplayed(popupName:" + popupName + ", popupId:" + popupId + ", popupInfo:" + popupInfo + ")");
		JsonData parms = JsonData.JsonDataAsDictionary();
		
		if (popupName == null) {
			return;	
		}
		
		parms["name"] = popupName != null ? popupName : string.Empty;
		parms["id"] = popupId != null ? popupId : string.Empty;
		parms["info"] = popupInfo != null ? popupInfo : string.Empty;

		AnalyticsReporter.Instance.ReportGameEvent("POPUP", parms);
	}

	public void FriendRequestSent(){
	}
	
	public void FriendRequestApproved()
	{
	}
	
	public void FriendRequestRejected()
	{
	}

	public void FriendDeleted()
	{
	}
	
	/// <summary>
	/// Sender id and Facebook id go out as passed, without the null-to-empty substitution the promo
	/// events use.
	/// </summary>
	public void FacebookRequestSent_NewUser(long senderId, string fbId)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["sender_uid"] = senderId;
		parms["fbid"] = fbId;
		AnalyticsReporter.Instance.ReportGameEvent("NUUFBREQSENT", parms);
	}

	public void FacebookRequestAccept_NewUser(long senderId, string senderFbId, string fbId)
	{
		JsonData parms = JsonData.JsonDataAsDictionary();
		parms["sender_uid"] = senderId;
		parms["sender_fbid"] = senderFbId;
		parms["fbid"] = fbId;
		AnalyticsReporter.Instance.ReportGameEvent("NUUFBREQACCEPT", parms);
	}

	public void FacebookRequestSent_ExistingUser()
	{
	}
	
	public void FacebookRequestAccept_ExistingUser()
	{
	}
	
	public void UseItem()
	{
	}
	
	#endregion
}
