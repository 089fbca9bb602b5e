// Stand-in for the game server: the endpoints, each doing what its name says to the one profile.
using System;
using System.Collections.Generic;
using LitJson;
using Thrift.Protocol;
using ThriftDataModel;
using ThriftProtocol;
using ThriftProtocol.Debug;
using ThriftProtocol.Equipment;
using ThriftProtocol.Mission;

namespace ServerStandIn
{
	public partial class Server
	{
		int nextId = 1000;
		/// <summary>The character each mission was started with, by mission id.</summary>
		Dictionary<int, string> missionCharacters = new Dictionary<int, string>();
		/// <summary>Request ids already answered with a simulated error, so the client's retry succeeds.</summary>
		HashSet<string> simulated = new HashSet<string>();

		void AddHandlers()
		{
			On<LoginRequest>("/Login", Login);
			On<LoginAuthorizeRequest>("/Login/Authorize", delegate(LoginAuthorizeRequest request)
			{
				Profile.UserStats.LastLogin = TimeUtility.DeviceTs;
				LoginAuthorizeResponse response = new LoginAuthorizeResponse();
				response.UserProfile = Profile;
				return response;
			});
			On<MissionStartRequest>("/Mission/Start", StartMission);
			On<MissionFinishRequest>("/Mission/Finish", FinishMission);
			On<SetEquipmentRequest>("/Equipment/SetArmor", delegate(SetEquipmentRequest request)
			{
				return SetEquipment(request, ItemType.Armor);
			});
			On<SetEquipmentRequest>("/Equipment/SetMeleeWeapon", delegate(SetEquipmentRequest request)
			{
				return SetEquipment(request, ItemType.MeleeWeapon);
			});
			On<SetEquipmentRequest>("/Equipment/SetRangedWeapon", delegate(SetEquipmentRequest request)
			{
				return SetEquipment(request, ItemType.RangedWeapon);
			});
			On<UpgradeGearRequest>("/Equipment/Upgrade", UpgradeGear);
			On<EvolveCharacterRequest>("/Equipment/EvolveCharacter", EvolveCharacter);
			On<UnlockCharacterRequest>("/Equipment/UnlockCharacter", delegate(UnlockCharacterRequest request)
			{
				ThriftDataModel.Character definition = Definition(DataModel.Characters, request.CharacterId);
				Spend(definition.CostItemId, definition.CostCount);
				AddCharacter(definition);
				UnlockCharacterResponse response = new UnlockCharacterResponse();
				response.UserProfile = Profile;
				return response;
			});
			On<SellGearRequest>("/Equipment/SellGear", SellGear);
			On<ConsumeCurrencyRequest>("/Equipment/ConsumeCurrency", ConsumeCurrency);
			On<PurchaseCurrencyRequest>("/Store/Purchase", Purchase);
			On<GachaSpinRequest>("/Gacha/2/Spin", Spin);
			On<ClaimGiftRequest>("/Gift/ClaimOne", delegate(ClaimGiftRequest request)
			{
				Gift gift;
				if (!Profile.GiftInbox.TryGetValue(request.GiftId, out gift))
				{
					throw new ServerError(ErrorCode.API, "No gift " + request.GiftId);
				}
				Profile.GiftInbox.Remove(request.GiftId);
				Grant(gift.ItemType, gift.ItemId, gift.Quantity);
				ClaimGiftResponse response = new ClaimGiftResponse();
				response.UserProfile = Profile;
				return response;
			});
			On<GetRequest>("/Sync/UserProfile", delegate(GetRequest request) { return ProfileResponse(); });
			On<FacebookConnectRequest>("/FB/Connect", FacebookConnect);
			On<FacebookInviteRequest>("/FB/Invite", FacebookInvite);
			On<TransactionMessage>("/Bank/CloseIAP", delegate(TransactionMessage request) { return request; });
			AddDebugHandlers();
		}

		TBase Login(LoginRequest request)
		{
			if (FailLogins > 0)
			{
				FailLogins--;
				throw new ServerError(ErrorCode.Unknown, "Login refused (FailLogins)");
			}
			string token = Guid.NewGuid().ToString("N");
			LoginResponse response = new LoginResponse();
			response.OauthToken = token;
			response.DataModelVersion = (int)DataModel.Version;
			response.DataModelHash = DataModelHash;
			response.DataModelUrl = DataModelUrl;
			response.LoginNetworkResponseTime = DataModel.Config.LoginNetworkResponseTime;
			responseCookie = "sid=" + token;
			return response;
		}

		UserProfileResponse ProfileResponse()
		{
			UserProfileResponse response = new UserProfileResponse();
			response.UserProfile = Profile;
			return response;
		}

		#region Lookups

		static T Definition<T>(Dictionary<int, T> table, int id)
		{
			T value;
			if (table == null || !table.TryGetValue(id, out value))
			{
				throw new ServerError(ErrorCode.API, typeof(T).Name + " " + id + " is not in the data model");
			}
			return value;
		}

		ThriftProtocol.Character OwnedCharacter(string instanceId)
		{
			ThriftProtocol.Character character = Profile.CharacterForId(instanceId);
			if (character == null)
			{
				throw new ServerError(ErrorCode.API, "No character " + instanceId);
			}
			return character;
		}

		string NewId(string prefix)
		{
			return prefix + (nextId++);
		}

		#endregion

		#region Wallet

		CurrencyBalance Balance(string name)
		{
			CurrencyBalance balance = Profile.Wallet.Find(x => x.CurrencyName == name);
			if (balance == null)
			{
				balance = new CurrencyBalance();
				balance.CurrencyName = name;
				balance.Balance = 0;
				balance.LastRechargeTimestamp = TimeUtility.DeviceTs;
				Profile.Wallet.Add(balance);
			}
			// A recharging currency (RechargeRate ms per unit, up to MaxValue) is brought up to date
			// first, keeping the time already run towards the next unit.
			Item item = DataModel.ItemForName(name);
			if (item != null && item.RechargeRate > 0)
			{
				long now = TimeUtility.DeviceTs;
				if (balance.Balance >= item.MaxValue)
				{
					balance.LastRechargeTimestamp = now;
				}
				else
				{
					long gained = (now - balance.LastRechargeTimestamp) / item.RechargeRate;
					balance.Balance = (int)Math.Min(balance.Balance + gained, item.MaxValue);
					balance.LastRechargeTimestamp = balance.Balance >= item.MaxValue ? now : balance.LastRechargeTimestamp + gained * item.RechargeRate;
				}
			}
			return balance;
		}

		void Add(string name, int amount)
		{
			Balance(name).Balance += amount;
		}

		void Spend(string name, int amount)
		{
			CurrencyBalance balance = Balance(name);
			if (balance.Balance < amount)
			{
				throw new ServerError(name == "energon" ? ErrorCode.NotEnoughEnergy : ErrorCode.API, "Not enough " + name + ": " + balance.Balance + " < " + amount);
			}
			balance.Balance -= amount;
		}

		/// <summary>
		/// Item 0 is the premium currency, which the bank keeps: it is debited from the billing
		/// stand-in (the game's, when both run in one process), and a short balance is a bank error.
		/// </summary>
		void Spend(int itemId, int amount)
		{
			if (itemId == 0 && amount > Ixdalor.SocialService.balance)
			{
				throw new ServerError(ErrorCode.BankError, "Not enough " + Ixdalor.SocialService.currencyName + ": " + Ixdalor.SocialService.balance + " < " + amount);
			}
			if (itemId == 0)
			{
				Ixdalor.SocialService.balance -= amount;
			}
			else if (amount > 0)
			{
				Spend(Definition(DataModel.Items, itemId).Name, amount);
			}
		}

		/// <summary>
		/// Gives an item of any kind: currency to the wallet, gear and characters to the inventory.
		/// </summary>
		string Grant(ItemType type, int id, int quantity)
		{
			string instanceId = null;
			switch (type)
			{
				case ItemType.Armor:
				case ItemType.MeleeWeapon:
				case ItemType.RangedWeapon:
					for (int i = 0; i < quantity; i++)
					{
						instanceId = AddGear(type, id);
					}
					break;
				case ItemType.Character:
					instanceId = AddCharacter(Definition(DataModel.Characters, id));
					break;
				default:
					Add(Definition(DataModel.Items, id).Name, quantity);
					break;
			}
			return instanceId;
		}

		#endregion

		#region Characters

		/// <summary>
		/// A new character at level 1 with its default gear equipped, capped at the level of its
		/// first evolution.
		/// </summary>
		string AddCharacter(ThriftDataModel.Character definition)
		{
			ThriftProtocol.Character character = new ThriftProtocol.Character();
			character.InstanceId = NewId("c");
			character.DefinitionId = definition.CharacterId;
			character.Level = 1;
			character.Xp = 0;
			character.EvoCount = 0;
			character.MaxLevel = NextMaxLevel(definition.CharacterId, 0);
			SetLevelStats(character);
			Profile.Inventory.CharacterMap[character.InstanceId] = character;
			EquippedGear gear = new EquippedGear();
			gear.EquippedArmor = SharedConstants.DefaultGearId;
			gear.EquippedMeleeWeapon = SharedConstants.DefaultGearId;
			gear.EquippedRangedWeapon = SharedConstants.DefaultGearId;
			Profile.EquipmentByCharacterId[character.InstanceId] = gear;
			return character.InstanceId;
		}

		/// <summary>
		/// The level of the first evolution above the given level, or the top of CharacterXP.
		/// </summary>
		int NextMaxLevel(int definitionId, int level)
		{
			int next = DataModel.CharacterXP.Count;
			List<CharacterLevelEvolution> evolutions;
			if (DataModel.CharacterLevelEvolution.TryGetValue(definitionId, out evolutions))
			{
				foreach (CharacterLevelEvolution evolution in evolutions)
				{
					if (evolution.RequiredLevel > level && evolution.RequiredLevel < next)
					{
						next = evolution.RequiredLevel;
					}
				}
			}
			return next;
		}

		/// <summary>
		/// Rules.Character: the level 1 stats and what each further level adds.
		/// </summary>
		void SetLevelStats(ThriftProtocol.Character character)
		{
			JsonData stats = Rule("Character");
			int levels = character.Level - 1;
			character.Hp = (int)stats["Hp"] + levels * (int)stats["HpPerLevel"];
			character.DpMelee = (int)stats["DpMelee"] + levels * (int)stats["DpMeleePerLevel"];
			character.DpRanged = (int)stats["DpRanged"] + levels * (int)stats["DpRangedPerLevel"];
		}

		/// <summary>
		/// Adds XP; the level follows CharacterXP up to the character's MaxLevel. True on a level up.
		/// </summary>
		bool AddXp(ThriftProtocol.Character character, int xp)
		{
			int level = character.Level;
			character.Xp += xp;
			character.Level = Math.Min(Math.Max(DataModel.GetLevelForXp(character.Xp), level), character.MaxLevel);
			SetLevelStats(character);
			return character.Level > level;
		}

		/// <summary>
		/// At its level cap a character evolves: the evolution's items are spent, EvoCount becomes the
		/// evolution's count and the cap moves up to the next evolution.
		/// </summary>
		TBase EvolveCharacter(EvolveCharacterRequest request)
		{
			ThriftProtocol.Character character = OwnedCharacter(request.CharacterId);
			CharacterLevelEvolution evolution = null;
			List<CharacterLevelEvolution> evolutions;
			if (DataModel.CharacterLevelEvolution.TryGetValue(character.DefinitionId, out evolutions))
			{
				evolution = evolutions.Find(x => x.EvolutionCount == request.EvolutionCount && x.RequiredLevel == character.MaxLevel);
			}
			if (evolution == null || character.Level < character.MaxLevel)
			{
				throw new ServerError(ErrorCode.API, "Character " + request.CharacterId + " cannot evolve to " + request.EvolutionCount);
			}
			int[,] costs = {
				{ evolution.EvolutionItem1Id, evolution.EvolutionItem1Cost },
				{ evolution.EvolutionItem2Id, evolution.EvolutionItem2Cost },
				{ evolution.EvolutionItem3Id, evolution.EvolutionItem3Cost } };
			for (int i = 0; i < 3; i++)
			{
				if (costs[i, 0] >= 0)
				{
					Spend(Definition(DataModel.Items, costs[i, 0]).Name, costs[i, 1]);
				}
			}
			character.EvoCount = evolution.EvolutionCount;
			character.MaxLevel = NextMaxLevel(character.DefinitionId, character.MaxLevel);
			EvolveCharacterResponse response = new EvolveCharacterResponse();
			response.UserProfile = Profile;
			return response;
		}

		#endregion

		#region Gear

		static int Between(int min, int max, int level, int maxLevel)
		{
			return maxLevel <= 1 ? max : min + (max - min) * (level - 1) / (maxLevel - 1);
		}

		/// <summary>
		/// A new piece at level 1 with the definition's lowest stat and sell price.
		/// </summary>
		string AddGear(ItemType type, int definitionId)
		{
			string id = NewId(type == ItemType.Armor ? "a" : type == ItemType.MeleeWeapon ? "m" : "r");
			switch (type)
			{
				case ItemType.Armor:
					Definition(DataModel.Armor, definitionId);
					Profile.Inventory.ArmorMap[id] = new ThriftProtocol.Armor(id, definitionId, 1, 0, 0);
					break;
				case ItemType.MeleeWeapon:
					Definition(DataModel.WeaponsMelee, definitionId);
					Profile.Inventory.MeleeWeaponMap[id] = new MeleeWeapon(id, definitionId, 1, 0);
					break;
				default:
					Definition(DataModel.WeaponsRanged, definitionId);
					Profile.Inventory.RangedWeaponMap[id] = new RangedWeapon(id, definitionId, 1, 0);
					break;
			}
			SetGearStats(id);
			return id;
		}

		/// <summary>
		/// Stats and sell price grow evenly from level 1 to MaxLevel: weapons from DpMin to DpMax and
		/// MinSellPrice to MaxSellPrice, armor from HpMin to HpMax; armor sells for Rules.ArmorSellPrice
		/// (by rarity) times its level.
		/// </summary>
		void SetGearStats(string id)
		{
			ThriftProtocol.Armor armor = Profile.ArmorForId(id);
			MeleeWeapon melee = Profile.MeleeWeaponForId(id);
			RangedWeapon ranged = Profile.RangedWeaponForId(id);
			if (armor != null)
			{
				ThriftDataModel.Armor definition = DataModel.Armor[armor.DefinitionId];
				armor.Hp = Between(definition.HpMin, definition.HpMax, armor.Level, definition.MaxLevel);
				armor.SellPrice = (int)Rule("ArmorSellPrice")[definition.Rarity] * armor.Level;
			}
			else if (melee != null)
			{
				WeaponMelee definition = DataModel.WeaponsMelee[melee.DefinitionId];
				melee.DpMelee = Between(definition.DpMin, definition.DpMax, melee.Level, definition.MaxLevel);
				melee.SellPrice = Between(definition.MinSellPrice, definition.MaxSellPrice, melee.Level, definition.MaxLevel);
			}
			else
			{
				WeaponRanged definition = DataModel.WeaponsRanged[ranged.DefinitionId];
				ranged.DpRanged = Between(definition.DpMin, definition.DpMax, ranged.Level, definition.MaxLevel);
				ranged.SellPrice = Between(definition.MinSellPrice, definition.MaxSellPrice, ranged.Level, definition.MaxLevel);
			}
		}

		/// <summary>
		/// Equips owned gear of the endpoint's kind ("default" for the character's default gear) and
		/// answers with the whole equipment map.
		/// </summary>
		TBase SetEquipment(SetEquipmentRequest request, ItemType type)
		{
			OwnedCharacter(request.CharacterInstanceId);
			string id = request.ItemInstanceId;
			bool owned = type == ItemType.Armor ? Profile.ArmorForId(id) != null
				: type == ItemType.MeleeWeapon ? Profile.MeleeWeaponForId(id) != null
				: Profile.RangedWeaponForId(id) != null;
			if (!owned && id != SharedConstants.DefaultGearId)
			{
				throw new ServerError(ErrorCode.API, "No " + type + " " + id);
			}
			EquippedGear gear = Profile.EquipmentByCharacterId[request.CharacterInstanceId];
			switch (type)
			{
				case ItemType.Armor: gear.EquippedArmor = id; break;
				case ItemType.MeleeWeapon: gear.EquippedMeleeWeapon = id; break;
				default: gear.EquippedRangedWeapon = id; break;
			}
			SetEquipmentResponse response = new SetEquipmentResponse();
			response.EquipmentByCharacterId = Profile.EquipmentByCharacterId;
			return response;
		}

		/// <summary>
		/// One level up, paid in credits at GearLevelUp[new level]'s cost for the gear's rarity.
		/// </summary>
		TBase UpgradeGear(UpgradeGearRequest request)
		{
			string id = request.ItemId;
			ThriftProtocol.Armor armor = Profile.ArmorForId(id);
			MeleeWeapon melee = Profile.MeleeWeaponForId(id);
			RangedWeapon ranged = Profile.RangedWeaponForId(id);
			int level, maxLevel, rarity;
			if (armor != null)
			{
				level = armor.Level; maxLevel = DataModel.Armor[armor.DefinitionId].MaxLevel; rarity = DataModel.Armor[armor.DefinitionId].Rarity;
			}
			else if (melee != null)
			{
				level = melee.Level; maxLevel = DataModel.WeaponsMelee[melee.DefinitionId].MaxLevel; rarity = DataModel.WeaponsMelee[melee.DefinitionId].Rarity;
			}
			else if (ranged != null)
			{
				level = ranged.Level; maxLevel = DataModel.WeaponsRanged[ranged.DefinitionId].MaxLevel; rarity = DataModel.WeaponsRanged[ranged.DefinitionId].Rarity;
			}
			else
			{
				throw new ServerError(ErrorCode.API, "No gear " + id);
			}
			if (level >= maxLevel)
			{
				throw new ServerError(ErrorCode.API, "Gear " + id + " is at its max level");
			}
			GearLevelUp cost = Definition(DataModel.GearLevelUp, level + 1);
			int[] byRarity = { cost.Rarity1TotalCoinCost, cost.Rarity1TotalCoinCost, cost.Rarity2TotalCoinCost, cost.Rarity3TotalCoinCost, cost.Rarity4TotalCoinCost, cost.Rarity5TotalCoinCost };
			Spend("credits", byRarity[rarity >= 1 && rarity <= 5 ? rarity : 1]);
			if (armor != null) armor.Level++;
			if (melee != null) melee.Level++;
			if (ranged != null) ranged.Level++;
			SetGearStats(id);
			UpgradeGearResponse response = new UpgradeGearResponse();
			response.UserProfile = Profile;
			return response;
		}

		/// <summary>
		/// Removes each piece (unequipping it) and adds its SellPrice to credits.
		/// </summary>
		TBase SellGear(SellGearRequest request)
		{
			foreach (string id in request.GearIds)
			{
				int price;
				if (Profile.ArmorForId(id) != null)
				{
					price = Profile.ArmorForId(id).SellPrice;
					Profile.Inventory.ArmorMap.Remove(id);
				}
				else if (Profile.MeleeWeaponForId(id) != null)
				{
					price = Profile.MeleeWeaponForId(id).SellPrice;
					Profile.Inventory.MeleeWeaponMap.Remove(id);
				}
				else if (Profile.RangedWeaponForId(id) != null)
				{
					price = Profile.RangedWeaponForId(id).SellPrice;
					Profile.Inventory.RangedWeaponMap.Remove(id);
				}
				else
				{
					throw new ServerError(ErrorCode.API, "No gear " + id);
				}
				foreach (EquippedGear gear in Profile.EquipmentByCharacterId.Values)
				{
					if (gear.EquippedArmor == id) gear.EquippedArmor = SharedConstants.DefaultGearId;
					if (gear.EquippedMeleeWeapon == id) gear.EquippedMeleeWeapon = SharedConstants.DefaultGearId;
					if (gear.EquippedRangedWeapon == id) gear.EquippedRangedWeapon = SharedConstants.DefaultGearId;
				}
				Add("credits", price);
			}
			return ProfileResponse();
		}

		#endregion

		#region Currency and store

		/// <summary>
		/// Spends the amount; an item listed in Rules.Refills (e.g. "energonFull") also fills the
		/// currency it names up to its MaxValue.
		/// </summary>
		TBase ConsumeCurrency(ConsumeCurrencyRequest request)
		{
			Spend(request.CurrencyName, request.Amount);
			JsonData refills = Rule("Refills");
			if (refills.ContainsKey(request.CurrencyName))
			{
				string refilled = (string)refills[request.CurrencyName];
				CurrencyBalance balance = Balance(refilled);
				balance.Balance = Math.Max(balance.Balance, DataModel.ItemForName(refilled).MaxValue);
				balance.LastRechargeTimestamp = TimeUtility.DeviceTs;
			}
			ConsumeCurrencyResponse response = new ConsumeCurrencyResponse();
			response.UserProfile = Profile;
			return response;
		}

		/// <summary>
		/// Store items are priced in the premium currency, which the bank keeps (the billing
		/// stand-in) and is debited there; the server gives what Rules.Store says the item buys, if
		/// anything (the continue after dying buys nothing here).
		/// </summary>
		TBase Purchase(PurchaseCurrencyRequest request)
		{
			Spend(0, Definition(DataModel.Store, request.OfferId).Price);
			JsonData store = Rule("Store");
			string key = request.OfferId.ToString();
			if (store.ContainsKey(key))
			{
				Add((string)store[key]["Currency"], (int)store[key]["Amount"]);
			}
			PurchaseCurrencyResponse response = new PurchaseCurrencyResponse();
			response.UserProfile = Profile;
			return response;
		}

		#endregion

		#region Gacha

		/// <summary>
		/// Only in the offer's time window and under its claim limit. Charges the offer's price (payment type 2: the item CurrencyId; type 1: the bank's premium currency), then
		/// picks one prize: a row of the offer's GachaWeight list, then a product of that row's
		/// GachaBucket, each at random; extras of GachaExtra[offer] come with their Probability (%).
		/// </summary>
		TBase Spin(GachaSpinRequest request)
		{
			GachaOffer offer = Definition(DataModel.GachaOffers, request.GachaOfferId);
			GachaOfferState state;
			if (!Profile.GachaOffers.TryGetValue(offer.GachaOfferId, out state))
			{
				state = new GachaOfferState();
				Profile.GachaOffers[offer.GachaOfferId] = state;
			}
			if (!GachaHelper.IsTimeRangeValid(offer.StartAt, offer.EndAt))
			{
				throw new ServerError(ErrorCode.API, "Offer " + offer.GachaOfferId + " is not on sale now");
			}
			if (offer.OfferClaimLimit > 0 && state.ClaimCount >= offer.OfferClaimLimit)
			{
				throw new ServerError(ErrorCode.API, "Offer " + offer.GachaOfferId + " claimed " + state.ClaimCount + " times");
			}
			if (offer.PaymentType == 2)
			{
				Spend(offer.CurrencyId, offer.Price);
			}
			else if (offer.PaymentType == 1)
			{
				Spend(0, offer.Price);
			}
			GachaSpinResponse response = new GachaSpinResponse();
			response.MeleeWeaponList = new List<string>();
			response.RangedWeaponList = new List<string>();
			response.ArmorList = new List<string>();
			response.GiftedMeleeWeaponList = new List<int>();
			response.GiftedRangedWeaponList = new List<int>();
			response.GiftedArmorList = new List<int>();
			response.GachaExtraItems = new List<GachaExtraItem>();
			List<GachaWeight> weights = Definition(DataModel.GachaWeight, offer.GachaWeightId);
			List<GachaBucket> bucket = Definition(DataModel.GachaBucket, weights[random.Next(weights.Count)].GachaBucketId);
			GachaBucket prize = bucket[random.Next(bucket.Count)];
			string id = Grant(prize.ProductType, prize.ProductId, 1);
			switch (prize.ProductType)
			{
				case ItemType.Armor: response.ArmorList.Add(id); break;
				case ItemType.MeleeWeapon: response.MeleeWeaponList.Add(id); break;
				case ItemType.RangedWeapon: response.RangedWeaponList.Add(id); break;
			}
			List<GachaExtra> extras;
			if (DataModel.GachaExtra.TryGetValue(offer.GachaOfferId, out extras))
			{
				foreach (GachaExtra extra in extras)
				{
					if (random.Next(100) < extra.Probability)
					{
						Add(Definition(DataModel.Items, extra.ProductId).Name, extra.Quantity);
						GachaExtraItem item = new GachaExtraItem();
						item.ItemId = extra.ProductId;
						item.Amount = extra.Quantity;
						response.GachaExtraItems.Add(item);
					}
				}
			}
			state.ClaimCount++;
			response.UserProfile = Profile;
			return response;
		}

		#endregion

		#region Missions

		/// <summary>
		/// Spends the mission's EnergonReq and answers its waves: WaveSets[WaveSetId] in order, each
		/// wave the enemies of its three spawn groups, each enemy with a delay between the wave's
		/// MinTimeDelay and MaxTimeDelay and MinSpark..MaxSpark sparks shared out by the spark weights.
		/// </summary>
		TBase StartMission(MissionStartRequest request)
		{
			ThriftDataModel.Mission mission = Definition(DataModel.Missions, request.MissionId);
			OwnedCharacter(request.CharacterId);
			Spend("energon", mission.EnergonReq);
			missionCharacters[mission.MissionId] = request.CharacterId;
			MissionStartResponse response = new MissionStartResponse();
			response.EnemyWaves = new List<ThriftProtocol.Mission.EnemyWave>();
			foreach (WaveSet entry in Definition(DataModel.WaveSets, mission.WaveSetId))
			{
				ThriftProtocol.Mission.EnemyWave wave = new ThriftProtocol.Mission.EnemyWave();
				wave.SpawnTime = entry.SpawnTime;
				wave.Enemies = new List<ThriftProtocol.Mission.Enemy>();
				Wave definition = Definition(DataModel.Waves, entry.WaveId);
				foreach (int group in new int[] { definition.Group1, definition.Group2, definition.Group3 })
				{
					foreach (ThriftDataModel.SpawnGroup spawn in Definition(DataModel.SpawnGroups, group))
					{
						ThriftDataModel.Enemy enemyDefinition = Definition(DataModel.Enemies, spawn.EnemyId);
						ThriftProtocol.Mission.Enemy enemy = new ThriftProtocol.Mission.Enemy();
						enemy.EnemyId = spawn.EnemyId;
						enemy.TimeDelay = random.Next(entry.MinTimeDelay, entry.MaxTimeDelay + 1);
						int[] sparks = new int[3];
						int weights = enemyDefinition.BlueSparkWeight + enemyDefinition.GreenSparkWeight + enemyDefinition.RedSparkWeight;
						for (int count = random.Next(enemyDefinition.MinSpark, enemyDefinition.MaxSpark + 1); count > 0 && weights > 0; count--)
						{
							int pick = random.Next(weights);
							sparks[pick < enemyDefinition.BlueSparkWeight ? 0 : pick < enemyDefinition.BlueSparkWeight + enemyDefinition.GreenSparkWeight ? 1 : 2]++;
						}
						enemy.BlueSparks = sparks[0];
						enemy.GreenSparks = sparks[1];
						enemy.RedSparks = sparks[2];
						wave.Enemies.Add(enemy);
					}
				}
				response.EnemyWaves.Add(wave);
			}
			response.UserProfile = Profile;
			return response;
		}

		/// <summary>
		/// Credits for the sparks collected (at the mission's Blue/Green/RedValue), XP for the enemies
		/// killed (EnemyXp) to the character the mission started with; if the player lived, a star for
		/// a completed objective (with Rules.ObjectiveReward), missions unlocked by this one once it
		/// has a star, and the map's reward when its last mission gets its first star.
		/// </summary>
		TBase FinishMission(MissionFinishRequest request)
		{
			ThriftDataModel.Mission mission = Definition(DataModel.Missions, request.MissionId);
			PlayerMissionStats stats = request.PlayerStats;
			MissionFinishResponse response = new MissionFinishResponse();
			response.MissionSuccess = !stats.PlayerDied;
			response.SoftCurrencyGained = stats.BlueSparks * mission.BlueValue + stats.GreenSparks * mission.GreenValue + stats.RedSparks * mission.RedValue;
			Add("credits", response.SoftCurrencyGained);
			int xp = 0;
			if (stats.EnemiesKilled != null)
			{
				foreach (int enemyId in stats.EnemiesKilled)
				{
					ThriftDataModel.Enemy enemy = DataModel.EnemyDefinitionForId(enemyId);
					xp += enemy != null ? enemy.EnemyXp : 0;
				}
			}
			string characterId;
			if (!missionCharacters.TryGetValue(mission.MissionId, out characterId))
			{
				characterId = new List<string>(Profile.Inventory.CharacterMap.Keys)[0];
			}
			response.XpGained = xp;
			response.LevelUp = AddXp(OwnedCharacter(characterId), xp);
			bool mapComplete = MapComplete(mission.MapId);
			MissionState state;
			if (!Profile.MissionProgress.TryGetValue(mission.MissionId, out state))
			{
				state = new MissionState();
				state.MissionId = mission.MissionId;
				state.Stars = 0;
				Profile.MissionProgress[mission.MissionId] = state;
			}
			if (response.MissionSuccess && stats.ObjectiveComplete && state.Stars < 3)
			{
				state.Stars++;
				response.ObjectiveReward = Reward((int)Rule("ObjectiveReward")["ItemId"], (int)Rule("ObjectiveReward")["Amount"]);
			}
			if (state.Stars > 0)
			{
				foreach (ThriftDataModel.Mission next in DataModel.Missions.Values)
				{
					if (next.UnlockedBy == mission.MissionId && !Profile.MissionProgress.ContainsKey(next.MissionId))
					{
						MissionState unlocked = new MissionState();
						unlocked.MissionId = next.MissionId;
						unlocked.Stars = 0;
						Profile.MissionProgress[next.MissionId] = unlocked;
					}
				}
			}
			Map map = DataModel.Maps[mission.MapId];
			if (!mapComplete && MapComplete(mission.MapId) && map.RewardCount > 0)
			{
				response.MapReward = Reward(map.RewardId, map.RewardCount);
			}
			if (mission.MissionId == 9999 && response.MissionSuccess)
			{
				Profile.UserStats.CompletedTutorial = true;
			}
			response.UserProfile = Profile;
			return response;
		}

		ObjectiveReward Reward(int itemId, int amount)
		{
			Add(Definition(DataModel.Items, itemId).Name, amount);
			ObjectiveReward reward = new ObjectiveReward();
			reward.ItemId = itemId;
			reward.Amount = amount;
			return reward;
		}

		/// <summary>
		/// As PlayerInventory.LastMissionCompleteOnMap: every mission of the map that no character
		/// requires has a star.
		/// </summary>
		bool MapComplete(int mapId)
		{
			foreach (ThriftDataModel.Mission mission in DataModel.Missions.Values)
			{
				if (mission.MapId == mapId && mission.CharacterReqId == SharedConstants.NoCharacterSpecificRequirement
					&& Profile.StarsEarnedForMission(mission.MissionId) <= 0)
				{
					return false;
				}
			}
			return true;
		}

		#endregion

		#region Facebook

		/// <summary>
		/// Keeps the token; the first connect puts the "fbLogin" campaign gift in the inbox.
		/// </summary>
		TBase FacebookConnect(FacebookConnectRequest request)
		{
			bool first = FacebookToken == null;
			FacebookToken = request.AccessToken;
			List<CampaignGift> gifts;
			if (first && DataModel.CampaignGifts.TryGetValue("fbLogin", out gifts))
			{
				Gift gift = new Gift();
				gift.DescriptionText = "Facebook reward";
				gift.MessageText = "Thank you for connecting!";
				gift.ItemType = gifts[0].ProductType;
				gift.ItemId = gifts[0].ProductId;
				gift.Quantity = gifts[0].Quantity;
				Profile.GiftInbox[NewId("g")] = gift;
			}
			FacebookConnectResponse response = new FacebookConnectResponse();
			response.UserProfile = Profile;
			return response;
		}

		/// <summary>
		/// Keeps the invited friends; each gift of the "fbInvite" campaign comes once its InviteNum
		/// friends have been invited.
		/// </summary>
		TBase FacebookInvite(FacebookInviteRequest request)
		{
			int before = Invited.Count;
			foreach (string user in request.TargetUsers)
			{
				if (!Invited.Contains(user))
				{
					Invited.Add(user);
				}
			}
			foreach (GiftingCampaign campaign in DataModel.GiftingCampaigns.Values)
			{
				List<CampaignGift> gifts;
				if (campaign.CampaignType == "fbInvite" && DataModel.CampaignGifts.TryGetValue(campaign.CampaignId, out gifts))
				{
					foreach (CampaignGift gift in gifts)
					{
						if (before < gift.InviteNum && Invited.Count >= gift.InviteNum)
						{
							Grant(gift.ProductType, gift.ProductId, gift.Quantity);
						}
					}
				}
			}
			return ProfileResponse();
		}

		#endregion

		#region Debug

		DebugResponse DebugProfile()
		{
			DebugResponse response = new DebugResponse();
			response.UserProfile = Profile;
			return response;
		}

		void AddDebugHandlers()
		{
			On<ChangeCurrencyRequest>("/Debug/ChangeCurrency", delegate(ChangeCurrencyRequest request)
			{
				CurrencyBalance balance = Balance(request.CurrencyName);
				balance.Balance = Math.Max(0, balance.Balance + request.Amount);
				return DebugProfile();
			});
			On<UnlockAllCharactersRequest>("/Debug/UnlockAllCharacters", delegate(UnlockAllCharactersRequest request)
			{
				foreach (ThriftDataModel.Character definition in DataModel.Characters.Values)
				{
					if (Profile.CharacterInstanceIdForCharachterDefinitionId(definition.CharacterId) == "unknown")
					{
						AddCharacter(definition);
					}
				}
				return DebugProfile();
			});
			On<AddAllEquipmentRequest>("/Debug/AddAllEquipment", delegate(AddAllEquipmentRequest request)
			{
				foreach (int id in DataModel.Armor.Keys) AddGear(ItemType.Armor, id);
				foreach (int id in DataModel.WeaponsMelee.Keys) AddGear(ItemType.MeleeWeapon, id);
				foreach (int id in DataModel.WeaponsRanged.Keys) AddGear(ItemType.RangedWeapon, id);
				return DebugProfile();
			});
			On<SetCharacterLevelRequest>("/Debug/SetCharacterLevel", delegate(SetCharacterLevelRequest request)
			{
				ThriftProtocol.Character character = OwnedCharacter(request.CharacterId);
				int level = Math.Max(1, Math.Min(request.TargetLevel, DataModel.CharacterXP.Count));
				character.Level = level;
				character.Xp = DataModel.CharacterXP[level - 1].CumulativeXP;
				character.MaxLevel = Math.Max(character.MaxLevel, level);
				SetLevelStats(character);
				return DebugProfile();
			});
			On<Gift>("/Debug/AddGift", delegate(Gift gift)
			{
				Profile.GiftInbox[NewId("g")] = gift;
				return DebugProfile();
			});
			On<ThriftProtocol.Error>("/Debug/SimulateError", SimulateError);
			On<GetRequest>("/Debug/UnlockAllMissions", delegate(GetRequest request)
			{
				foreach (ThriftDataModel.Mission mission in DataModel.Missions.Values)
				{
					MissionState state;
					if (!Profile.MissionProgress.TryGetValue(mission.MissionId, out state))
					{
						state = new MissionState();
						state.MissionId = mission.MissionId;
						state.Stars = 0;
						Profile.MissionProgress[mission.MissionId] = state;
					}
					state.Stars = Math.Max(state.Stars, 1);
				}
				return DebugProfile();
			});
			On<GetRequest>("/Debug/ResetAccount", delegate(GetRequest request)
			{
				ResetAccount();
				return DebugProfile();
			});
			// ThriftTestResponse has ThriftTestRequest's fields, so the request read as a response is the echo.
			On<ThriftTestResponse>("/Debug/TestThrift", delegate(ThriftTestResponse echo) { return echo; });
		}

		/// <summary>
		/// Answers the error it is sent, once per request: the client's retry of the same request
		/// (same request-id) succeeds. An UpdateDataModel error first moves the data model to a new
		/// version; a BinaryUpdate error gets the update URL of the Config.
		/// </summary>
		TBase SimulateError(ThriftProtocol.Error error)
		{
			string requestId;
			requestHeaders.TryGetValue("request-id", out requestId);
			if (requestId != null && !simulated.Add(requestId))
			{
				return DebugProfile();
			}
			if (error.ErrorCode == ErrorCode.UpdateDataModel)
			{
				DataModel.Version++;
				UpdateDataModel();
				throw UpdateDataModelError(error.ErrorString);
			}
			if (error.ErrorCode == ErrorCode.BinaryUpdate && error.BinaryUpdateParams == null)
			{
				error.BinaryUpdateParams = new BinaryUpdateParams();
				error.BinaryUpdateParams.UpdateUrl = DataModel.Config.AndroidUpdateUrl;
			}
			ServerError simulatedError = new ServerError(error.ErrorCode, error.ErrorString);
			simulatedError.Error = error;
			throw simulatedError;
		}

		#endregion
	}
}
