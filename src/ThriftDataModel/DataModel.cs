/*
 * Holds a set of keyed data tables and converts them to and from the Thrift binary structure
 * through Read and Write. The tables include maps, missions, waves, spawn groups, enemies,
 * characters, gear, gacha, store, tutorial and notification records. Read consumes fields by
 * numeric id until the stop marker, then throws if any of the thirteen required fields was
 * missing. Write always emits those required fields, and emits each optional one only when its
 * value is non-null and its property setter has raised the matching flag in __isset. The query
 * helpers rely on the tables already being filled by Read, the constructor or the setters, and
 * many of them index the dictionaries directly; they resolve ids to definitions, check mission
 * references, and derive levels, gear mod values, bundle ids and totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ThriftDataModel
{
  /// <summary>
  /// Implements the Thrift struct contract through Read, Write and ToString. Required fields are
  /// plain auto-properties whose presence Read tracks with local flags. Optional fields sit behind
  /// properties with backing fields, and their setters record presence in __isset so Write knows
  /// which ones to emit.
  /// </summary>
  [Serializable]
  public class DataModel : TAbstractBase, TBase
  {
    /// <summary>
    /// Backing field for Md5Hash. It has no __isset flag, and Read, Write and ToString never touch
    /// it, so it only carries whatever a caller assigns.
    /// </summary>
    private string _md5hash;
    /// <summary>
    /// From here down, each field backs an optional Thrift field. Its property setter also sets the
    /// matching __isset flag, and Write checks both that flag and the value for null before
    /// emitting it.
    /// </summary>
    private Config _config;
    private List<CharacterXP> _characterXP;
    private Dictionary<int, Objective> _objectives;
    private Dictionary<int, AssetBundleDataModel> _assetBundlesDM;
    private Dictionary<int, GearMod> _gearMods;
    private Dictionary<int, GearLevelUp> _gearLevelUp;
    private Dictionary<int, Gacha> _gachas;
    private Dictionary<int, GachaOffer> _gachaOffers;
    private Dictionary<int, Item> _items;
    private Dictionary<int, List<CharacterLevelEvolution>> _characterLevelEvolution;
    private Dictionary<int, List<GachaWeight>> _gachaWeight;
    private Dictionary<int, List<GachaBucket>> _gachaBucket;
    private Dictionary<int, List<GachaExtra>> _gachaExtra;
    private Dictionary<int, CharacterSets> _characterSets;
    private Dictionary<int, Boss> _bosses;
    private Dictionary<int, GachaGuarantee> _gachaGuarantee;
    private Dictionary<string, GiftingCampaign> _giftingCampaigns;
    private Dictionary<string, List<CampaignGift>> _campaignGifts;
    private Dictionary<int, Tip> _tips;
    private Dictionary<int, List<EnvTransition>> _envTransitions;
    private Dictionary<string, GiftText> _giftText;
    private Dictionary<string, TutorialLink> _tutorialLinks;
    private List<Promo> _promos;
    private List<PlayerRelation> _playerRelations;
    private List<News> _news;
    private Dictionary<int, StoreItem> _store;
    private Dictionary<int, InventoryCategory> _inventory;
    private List<LocalNotification> _localNotifications;
    private Dictionary<int, TutorialTextEntry> _tutorialText;
    private Dictionary<string, AscBonus> _ascBonus;
    private List<PromoButton> _promoButtons;
    private Dictionary<string, List<EnemyTuningValue>> _enemyTuning;
    private Dictionary<int, EnemyAsset> _enemyAssets;
    private Dictionary<int, Cinematic> _cinematics;

    /// <summary>
    /// Public mutable struct field holding one presence flag per optional field. Because it is a
    /// field and not a property, a statement such as __isset.config = true changes this instance's
    /// flags in place. All flags start false and become true on any assignment through the setter,
    /// including an assignment of null.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Leaves every collection null and every __isset flag false. An instance created this way must
    /// be filled by Read or through the setters before Write, because Write reads Count on the
    /// required collections without checking them for null.
    /// </summary>
    public DataModel()
    {
    }

    /// <summary>
    /// Sets exactly the thirteen fields that Read treats as required, so Write can serialize the
    /// result as long as every argument is non-null. The collections are stored as passed, not
    /// rebuilt. Config and every optional table stay null with their __isset flags false.
    /// </summary>
    public DataModel(long version, Dictionary<int, Map> maps, Dictionary<int, Mission> missions, Dictionary<int, Wave> waves, Dictionary<int, List<SpawnGroup>> spawnGroups, Dictionary<int, List<WaveSet>> waveSets, Dictionary<int, Enemy> enemies, Dictionary<int, Character> characters, Dictionary<int, Armor> armor, Dictionary<int, WeaponRanged> weaponsRanged, Dictionary<int, WeaponMelee> weaponsMelee, List<EnvironmentAssetDataModel> environmentAssetDMs, List<CharacterAssetDataModel> characterAssetDMs) : this()
    {
      this.Version = version;
      this.Maps = maps;
      this.Missions = missions;
      this.Waves = waves;
      this.SpawnGroups = spawnGroups;
      this.WaveSets = waveSets;
      this.Enemies = enemies;
      this.Characters = characters;
      this.Armor = armor;
      this.WeaponsRanged = weaponsRanged;
      this.WeaponsMelee = weaponsMelee;
      this.EnvironmentAssetDMs = environmentAssetDMs;
      this.CharacterAssetDMs = characterAssetDMs;
    }

    /// <summary>
    /// Required field 1. It has no isset flag because Read tracks its presence in a local variable,
    /// and Write always writes it, so an unassigned instance sends 0.
    /// </summary>
    public long Version { get; set; }

    /// <summary>
    /// Optional struct field 2. Read assigns it through this setter before filling it, so a
    /// successfully read Config always has its flag raised.
    /// </summary>
    public Config Config
    {
      get
      {
        return _config;
      }
      set
      {
        __isset.config = true;
        this._config = value;
      }
    }

    /// <summary>
    /// Maps through WeaponsMelee are required map fields 9 to 13 and 20 to 33. Read requires each
    /// of them to arrive as a map, and Write enumerates them without null checks.
    /// </summary>
    public Dictionary<int, Map> Maps { get; set; }

    public Dictionary<int, Mission> Missions { get; set; }

    public Dictionary<int, Wave> Waves { get; set; }

    public Dictionary<int, List<SpawnGroup>> SpawnGroups { get; set; }

    public Dictionary<int, List<WaveSet>> WaveSets { get; set; }

    public Dictionary<int, Enemy> Enemies { get; set; }

    public Dictionary<int, Character> Characters { get; set; }

    public Dictionary<int, Armor> Armor { get; set; }

    public Dictionary<int, WeaponRanged> WeaponsRanged { get; set; }

    public Dictionary<int, WeaponMelee> WeaponsMelee { get; set; }

    /// <summary>
    /// Consumed by GetLevelForXp, which scans the list from the end and therefore expects entries
    /// ordered by ascending CumulativeXP. It must be non-null before that method is called.
    /// </summary>
    public List<CharacterXP> CharacterXP
    {
      get
      {
        return _characterXP;
      }
      set
      {
        __isset.characterXP = true;
        this._characterXP = value;
      }
    }

    /// <summary>
    /// Optional map field 36. ObjectiveDefinitionForId and LogDataModel dereference it without a
    /// null check, so both need it assigned first.
    /// </summary>
    public Dictionary<int, Objective> Objectives
    {
      get
      {
        return _objectives;
      }
      set
      {
        __isset.objectives = true;
        this._objectives = value;
      }
    }

    /// <summary>
    /// EnvironmentAssetDMs and CharacterAssetDMs are the two required list fields, 40 and 41. Both
    /// must be non-null for Write and LogDataModel.
    /// </summary>
    public List<EnvironmentAssetDataModel> EnvironmentAssetDMs { get; set; }

    public List<CharacterAssetDataModel> CharacterAssetDMs { get; set; }

    /// <summary>
    /// LogDataModel guards this table against null, unlike the required tables.
    /// </summary>
    public Dictionary<int, AssetBundleDataModel> AssetBundlesDM
    {
      get
      {
        return _assetBundlesDM;
      }
      set
      {
        __isset.assetBundlesDM = true;
        this._assetBundlesDM = value;
      }
    }

    /// <summary>
    /// Plain pass-through with no presence flag. Assigning it does not affect serialization.
    /// </summary>
    public string Md5Hash
    {
      get
      {
        return _md5hash;
      }
      set
      {
        _md5hash = value;
      }
    }

    /// <summary>
    /// Resolved by GearModForId, which calls ContainsKey on this dictionary. Any ValueForMod call
    /// therefore needs GearMods assigned, even when a gear piece references no mods.
    /// </summary>
    public Dictionary<int, GearMod> GearMods
    {
      get
      {
        return _gearMods;
      }
      set
      {
        __isset.gearMods = true;
        this._gearMods = value;
      }
    }

    public Dictionary<int, GearLevelUp> GearLevelUp
    {
      get
      {
        return _gearLevelUp;
      }
      set
      {
        __isset.gearLevelUp = true;
        this._gearLevelUp = value;
      }
    }

    public Dictionary<int, Gacha> Gachas
    {
      get
      {
        return _gachas;
      }
      set
      {
        __isset.gachas = true;
        this._gachas = value;
      }
    }

    public Dictionary<int, GachaOffer> GachaOffers
    {
      get
      {
        return _gachaOffers;
      }
      set
      {
        __isset.gachaOffers = true;
        this._gachaOffers = value;
      }
    }

    /// <summary>
    /// ItemForName searches the values of this table by Name, and LogDataModel prints it only when
    /// it is non-null.
    /// </summary>
    public Dictionary<int, Item> Items
    {
      get
      {
        return _items;
      }
      set
      {
        __isset.items = true;
        this._items = value;
      }
    }

    public Dictionary<int, List<CharacterLevelEvolution>> CharacterLevelEvolution
    {
      get
      {
        return _characterLevelEvolution;
      }
      set
      {
        __isset.characterLevelEvolution = true;
        this._characterLevelEvolution = value;
      }
    }

    public Dictionary<int, List<GachaWeight>> GachaWeight
    {
      get
      {
        return _gachaWeight;
      }
      set
      {
        __isset.gachaWeight = true;
        this._gachaWeight = value;
      }
    }

    public Dictionary<int, List<GachaBucket>> GachaBucket
    {
      get
      {
        return _gachaBucket;
      }
      set
      {
        __isset.gachaBucket = true;
        this._gachaBucket = value;
      }
    }

    public Dictionary<int, List<GachaExtra>> GachaExtra
    {
      get
      {
        return _gachaExtra;
      }
      set
      {
        __isset.gachaExtra = true;
        this._gachaExtra = value;
      }
    }

    public Dictionary<int, CharacterSets> CharacterSets
    {
      get
      {
        return _characterSets;
      }
      set
      {
        __isset.characterSets = true;
        this._characterSets = value;
      }
    }

    public Dictionary<int, Boss> Bosses
    {
      get
      {
        return _bosses;
      }
      set
      {
        __isset.bosses = true;
        this._bosses = value;
      }
    }

    public Dictionary<int, GachaGuarantee> GachaGuarantee
    {
      get
      {
        return _gachaGuarantee;
      }
      set
      {
        __isset.gachaGuarantee = true;
        this._gachaGuarantee = value;
      }
    }

    public Dictionary<string, GiftingCampaign> GiftingCampaigns
    {
      get
      {
        return _giftingCampaigns;
      }
      set
      {
        __isset.giftingCampaigns = true;
        this._giftingCampaigns = value;
      }
    }

    public Dictionary<string, List<CampaignGift>> CampaignGifts
    {
      get
      {
        return _campaignGifts;
      }
      set
      {
        __isset.campaignGifts = true;
        this._campaignGifts = value;
      }
    }

    public Dictionary<int, Tip> Tips
    {
      get
      {
        return _tips;
      }
      set
      {
        __isset.tips = true;
        this._tips = value;
      }
    }

    /// <summary>
    /// EnvironmentTransitionsForMission and LogDataModel read the backing field _envTransitions
    /// directly. That field is the same storage this setter writes, so behaviour matches using the
    /// property.
    /// </summary>
    public Dictionary<int, List<EnvTransition>> EnvTransitions
    {
      get
      {
        return _envTransitions;
      }
      set
      {
        __isset.envTransitions = true;
        this._envTransitions = value;
      }
    }

    public Dictionary<string, GiftText> GiftText
    {
      get
      {
        return _giftText;
      }
      set
      {
        __isset.giftText = true;
        this._giftText = value;
      }
    }

    public Dictionary<string, TutorialLink> TutorialLinks
    {
      get
      {
        return _tutorialLinks;
      }
      set
      {
        __isset.tutorialLinks = true;
        this._tutorialLinks = value;
      }
    }

    public List<Promo> Promos
    {
      get
      {
        return _promos;
      }
      set
      {
        __isset.promos = true;
        this._promos = value;
      }
    }

    public List<PlayerRelation> PlayerRelations
    {
      get
      {
        return _playerRelations;
      }
      set
      {
        __isset.playerRelations = true;
        this._playerRelations = value;
      }
    }

    public List<News> News
    {
      get
      {
        return _news;
      }
      set
      {
        __isset.news = true;
        this._news = value;
      }
    }

    public Dictionary<int, StoreItem> Store
    {
      get
      {
        return _store;
      }
      set
      {
        __isset.store = true;
        this._store = value;
      }
    }

    public Dictionary<int, InventoryCategory> Inventory
    {
      get
      {
        return _inventory;
      }
      set
      {
        __isset.inventory = true;
        this._inventory = value;
      }
    }

    public List<LocalNotification> LocalNotifications
    {
      get
      {
        return _localNotifications;
      }
      set
      {
        __isset.localNotifications = true;
        this._localNotifications = value;
      }
    }

    public Dictionary<int, TutorialTextEntry> TutorialText
    {
      get
      {
        return _tutorialText;
      }
      set
      {
        __isset.tutorialText = true;
        this._tutorialText = value;
      }
    }

    public Dictionary<string, AscBonus> AscBonus
    {
      get
      {
        return _ascBonus;
      }
      set
      {
        __isset.ascBonus = true;
        this._ascBonus = value;
      }
    }

    public List<PromoButton> PromoButtons
    {
      get
      {
        return _promoButtons;
      }
      set
      {
        __isset.promoButtons = true;
        this._promoButtons = value;
      }
    }

    public Dictionary<string, List<EnemyTuningValue>> EnemyTuning
    {
      get
      {
        return _enemyTuning;
      }
      set
      {
        __isset.enemyTuning = true;
        this._enemyTuning = value;
      }
    }

    public Dictionary<int, EnemyAsset> EnemyAssets
    {
      get
      {
        return _enemyAssets;
      }
      set
      {
        __isset.enemyAssets = true;
        this._enemyAssets = value;
      }
    }

    public Dictionary<int, Cinematic> Cinematics
    {
      get
      {
        return _cinematics;
      }
      set
      {
        __isset.cinematics = true;
        this._cinematics = value;
      }
    }

    /// <summary>
    /// Converts an experience total into a level using the CharacterXP table as thresholds. For
    /// entries (level 1, 0), (level 2, 100) and (level 3, 250), an xp of 180 fails at index 2
    /// because 250 &gt; 180, then matches index 1 because 100 &lt;= 180, and returns 2. An xp of
    /// 300 returns 3.
    /// </summary>
    public int GetLevelForXp(int xp)
    {
      // Walks from the highest threshold downward, so the first match is the largest CumulativeXP
      // not above xp. If the list is not sorted ascending, the result is the last qualifying entry
      // in list order rather than the highest level.
      for (int i = CharacterXP.Count - 1; i >= 0; i--)
      {
        if (CharacterXP[i].CumulativeXP <= xp)
        {
          return CharacterXP[i].Level;
        }
      }

      // Reached when the list is empty or every threshold is above xp (for example a negative xp
      // when the first entry is 0). The result is level 1 regardless of the table's contents.
      return 1;
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing. The other ...DefinitionForId helpers and
    /// the two methods below build on this pattern.
    /// </summary>
    public Character CharacterDefinitionForId(int id)
    {
      return Characters.ContainsKey(id) ? Characters[id] : null;
    }

    /// <summary>
    /// Falls back to 0 when the character id is unknown, so callers cannot tell a missing character
    /// from one whose ObstacleBehavior is 0.
    /// </summary>
    public int ObstacleBehaviorForCharacterId (int id)
    {
      var character = CharacterDefinitionForId(id);
        return character != null ? character.ObstacleBehavior : 0;
    }

    /// <summary>
    /// The stored value is narrowed to float by the cast; an unknown id gives 0f.
    /// </summary>
    public float DashDurationForCharacterId(int id)
    {
      var character = CharacterDefinitionForId(id);
      return character != null ? (float)character.DashDuration : 0f;
    }

  /// <summary>
  /// Makes two direct dictionary lookups: the character, then its DefaultArmorId in Armor. If
  /// either key is missing, Dictionary throws KeyNotFoundException; unlike the ...DefinitionForId
  /// helpers, there is no null fallback. The two methods below follow the same pattern for melee
  /// and ranged weapons.
  /// </summary>
  public Armor GetDefaultArmorForCharacterId (int id)
  {
    return Armor[Characters[id].DefaultArmorId];
  }

  public WeaponMelee GetDefaultMeleeWeaponForCharacterId (int id)
  {
    return WeaponsMelee[Characters[id].DefaultMeleeId];
  }

  public WeaponRanged GetDefaultRangedWeaponForCharacterId (int id)
  {
    return WeaponsRanged[Characters[id].DefaultRangedId];
  }

  /// <summary>
  /// This helper and the attack helpers below index Characters directly, so an unknown id throws
  /// KeyNotFoundException. Numeric fields are narrowed to float by an explicit cast.
  /// </summary>
  public float GetAltToMeleeFactorForCharacterId(int id)
  {
    return (float) Characters[id].AltToMeleeFactor;
  }

  /// <summary>
  /// Only a stored value of exactly 1 enables the attack; 0, 2 or any other number gives false.
  /// AltRangedAttackEnabledForCharacterId uses the same test.
  /// </summary>
  public bool AltMeleeAttackEnabledForCharacterId(int id)
  {
    return Characters[id].CanAltMelee == 1;
  }

  public float AltMeleeDamageForCharacterId(int id)
  {
    return (float) Characters[id].AltMeleeDamage;
  }

  public bool AltRangedAttackEnabledForCharacterId (int id)
  {
    return Characters[id].CanAltRanged == 1;
  }

  public float AltRangedDamageForCharacterId(int id)
  {
    return (float) Characters[id].AltRangedDamage;
  }

  /// <summary>
  /// The three chain-attack multipliers are read from separate character fields, Atk1DmgMult to
  /// Atk3DmgMult, and each needs its own helper.
  /// </summary>
  public float ChainAttack1DamageMultiplierForCharacterId(int id)
  {
      return (float)Characters[id].Atk1DmgMult;
  }

  public float ChainAttack2DamageMultiplierForCharacterId(int id)
  {
      return (float)Characters[id].Atk2DmgMult;
  }

  public float ChainAttack3DamageMultiplierForCharacterId(int id)
  {
      return (float)Characters[id].Atk3DmgMult;
  }

  /// <summary>
  /// Builds the target vector from three separate character fields, each cast to float. Each call
  /// creates a new Vector3 value, and the character is looked up once per component, three lookups
  /// in total.
  /// </summary>
  public UnityEngine.Vector3 Attack1TargetVectorForCharacterId(int id)
  {
      var x = (float)Characters[id].Atk1TargetX;
      var y = (float)Characters[id].Atk1TargetY;
      var z = (float)Characters[id].Atk1TargetZ;

      return new UnityEngine.Vector3(x, y, z);
  }

  public UnityEngine.Vector3 Attack2TargetVectorForCharacterId(int id)
  {
      var x = (float)Characters[id].Atk2TargetX;
      var y = (float)Characters[id].Atk2TargetY;
      var z = (float)Characters[id].Atk2TargetZ;

      return new UnityEngine.Vector3(x, y, z);
  }

  public UnityEngine.Vector3 Attack3TargetVectorForCharacterId(int id)
  {
      var x = (float)Characters[id].Atk3TargetX;
      var y = (float)Characters[id].Atk3TargetY;
      var z = (float)Characters[id].Atk3TargetZ;

      return new UnityEngine.Vector3(x, y, z);
  }

  /// <summary>
  /// Time limits for the three chain steps come from Atk1Time to Atk3Time, narrowed to float.
  /// </summary>
  public float Attack1TimeLimitForCharacterId(int id)
  {
      return (float)Characters[id].Atk1Time;
  }

  public float Attack2TimeLimitForCharacterId(int id)
  {
      return (float)Characters[id].Atk2Time;
  }

  public float Attack3TimeLimitForCharacterId(int id)
  {
      return (float)Characters[id].Atk3Time;
  }

  /// <summary>
  /// Returns the trigger string as stored; it may be null or empty if the record holds that.
  /// </summary>
  public string Attack1AnimationTriggerForCharacterId(int id)
  {
      return Characters[id].Atk1Trigger;
  }

  public string Attack2AnimationTriggerForCharacterId(int id)
  {
      return Characters[id].Atk2Trigger;
  }
  
  public string Attack3AnimationTriggerForCharacterId(int id)
  {
      return Characters[id].Atk3Trigger;
  }

    /// <summary>
    /// These lookups return null for unknown ids instead of throwing, and each calls ContainsKey on
    /// its table, so the table itself must be non-null.
    /// </summary>
    public Armor ArmorDefinitionForId(int id)
    {
      return Armor.ContainsKey(id) ? Armor[id] : null;
    }

    public WeaponRanged RangedWeaponDefinitionForId(int id)
    {
      return WeaponsRanged.ContainsKey(id) ? WeaponsRanged[id] : null;
    }

    public WeaponMelee MeleeWeaponDefinitionForId(int id)
    {
      return WeaponsMelee.ContainsKey(id) ? WeaponsMelee[id] : null;
    }

    public Enemy EnemyDefinitionForId(int id)
    {
      return Enemies.ContainsKey(id) ? Enemies[id] : null;
    }

    public Mission MissionDefinitionForId(int id)
    {
      return Missions.ContainsKey(id) ? Missions[id] : null;
    }

    public Objective ObjectiveDefinitionForId(int id)
    {
      return Objectives.ContainsKey(id) ? Objectives[id] : null;
    }

    public GearMod GearModForId(int id)
    {
      return GearMods.ContainsKey(id) ? GearMods[id] : null;
    }

    /// <summary>
    /// Returns the first mod in list order whose Type equals type under ordinal string equality.
    /// List.Find returns null when nothing matches or the list is empty. The toSearch list must be
    /// non-null.
    /// </summary>
    public GearMod FindModWithType(string type, List<GearMod> toSearch)
    {
      return toSearch.Find(x => x.Type == type);
    }

    /// <summary>
    /// The environment bundle id is returned unchanged, while every other Get...BundleId below adds
    /// a fixed offset.
    /// </summary>
    public int GetEnvironmentBundleId(EnvironmentAssetDataModel environment)
    {
      return environment.BundleId;
    }

    /// <summary>
    /// Adds 1000, so BundleId 12 becomes 1012. For raw ids below 1000, the 1000-stepped offsets
    /// used for characters, ranged and melee weapons, items, gacha, portraits, enemy assets and
    /// cinematics produce ranges that cannot overlap.
    /// </summary>
    public int GetCharacterBundleId(Character character)
    {
      return character.BundleId + 1000;
    }

    /// <summary>
    /// Adds 2000, so BundleId 12 becomes 2012.
    /// </summary>
    public int GetRangedWeaponBundleId(WeaponRanged weapon)
    {
      return weapon.BundleId + 2000;
    }

    /// <summary>
    /// Adds 3000, so BundleId 12 becomes 3012.
    /// </summary>
    public int GetMeleeWeaponBundleId(WeaponMelee weapon)
    {
      return weapon.BundleId + 3000;
    }

    /// <summary>
    /// Adds 111000, so BundleId 5 becomes 111005.
    /// </summary>
    public int GetArmorBundleId(Armor armor)
    {
        return armor.BundleId + 111000;
    }

    /// <summary>
    /// Adds 112000, so BundleId 5 becomes 112005.
    /// </summary>
    public int GetMapBundleId(Map map)
    {
        return map.BundleId + 112000;
    }

    /// <summary>
    /// Adds 1130000, so BundleId 5 becomes 1130005.
    /// </summary>
    public int GetCharacterSetBundleId(CharacterSets characterSet)
    {
        return characterSet.BundleId + 1130000;
    }

    /// <summary>
    /// Adds 5000; with a raw id below 1000 the result stays inside 5000 to 5999.
    /// </summary>
    public int GetGachaBundleId(Gacha gacha)
    {
      return gacha.BundleId + 5000;
    }

    /// <summary>
    /// Adds 4000, so BundleId 7 becomes 4007.
    /// </summary>
    public int GetItemBundleId(Item item)
    {
      return item.BundleId + 4000;
    }

    /// <summary>
    /// Uses the character's PortraitBundleId, not BundleId, and adds 6000. One character therefore
    /// yields two different bundle ids, here and in GetCharacterBundleId.
    /// </summary>
    public int GetPortraitBundleId(Character character)
    {
      return character.PortraitBundleId + 6000;
    }

    /// <summary>
    /// Adds 8000, so BundleId 3 becomes 8003.
    /// </summary>
    public int GetCinematicBundleId(Cinematic cinematic)
    {
      return cinematic.BundleId + 8000;
    }

    /// <summary>
    /// Adds 7000, so BundleId 3 becomes 7003.
    /// </summary>
    public int GetEnemyAssetBundleId(EnemyAsset enemyAsset)
    {
      return enemyAsset.BundleId + 7000;
    }

    /// <summary>
    /// Counts three stars for every mission whose MapId equals mapId, so four missions on a map
    /// give 12. An id matching no mission gives 0. Every mission is visited on each call, with no
    /// caching.
    /// </summary>
    public int GetTotalStarsForMap(int mapId)
    {
      var retVal = 0;

      foreach (var item in Missions.Values)
      {
        retVal += item.MapId == mapId ? 3 : 0;
      }

      return retVal;
    }

    /// <summary>
    /// Returns true as soon as any enemy in any of the three spawn groups of any wave in the
    /// mission's wave set has IsBoss set. Every step uses a direct dictionary index, so a dangling
    /// wave, group or enemy id throws KeyNotFoundException. IsMissionDataValid checks exactly these
    /// references without throwing and can be run first.
    /// </summary>
    public bool IsBossMission(Mission mission)
    {
      foreach (var waveSet in WaveSets[mission.WaveSetId])
      {
        // All three group lists are fetched before any is scanned, so a missing Group2 or Group3
        // id throws even when Group1 already contains a boss.
        var spawnGroup1 = SpawnGroups[Waves[waveSet.WaveId].Group1];
        var spawnGroup2 = SpawnGroups[Waves[waveSet.WaveId].Group2];
        var spawnGroup3 = SpawnGroups[Waves[waveSet.WaveId].Group3];

        foreach (var spawnGroup in spawnGroup1)
        {
          if (Enemies[spawnGroup.EnemyId].IsBoss)
            return true;
        }
        foreach (var spawnGroup in spawnGroup2)
        {
          if (Enemies[spawnGroup.EnemyId].IsBoss)
            return true;
        }
        foreach (var spawnGroup in spawnGroup3)
        {
          if (Enemies[spawnGroup.EnemyId].IsBoss)
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Follows the same chain as IsBossMission: wave set, then each wave, its three spawn group
    /// ids, and each enemy id. It stops at the first dangling reference and describes it in
    /// errorMsg. The checks run in that order, so for a wave whose Group1 and Group3 are both
    /// missing, only Group1 is reported.
    /// </summary>
    public bool IsMissionDataValid(Mission mission, out string errorMsg)
    {
      if (!WaveSets.ContainsKey(mission.WaveSetId))
      {
        errorMsg = "mission id: " + mission.MissionId + " - (WavesetId does not exist) " + mission.WaveSetId;
        return false;
      }

      // Each element of the wave-set list supplies a WaveId. The check on Waves must come before
      // any Waves[...] indexing below, which would otherwise throw.
      foreach (var wave in WaveSets[mission.WaveSetId])
      {
        if (!Waves.ContainsKey(wave.WaveId))
        {
          errorMsg = "wave set id: " + mission.WaveSetId + " - (WaveId does not exist) " + wave.WaveId;
          return false;
        }

        // The three group-id checks come before the lookups at the spawnGroup1 to spawnGroup3
        // assignments, so those lookups cannot throw once the checks pass.
        if(!SpawnGroups.ContainsKey(Waves[wave.WaveId].Group1))
        {
          errorMsg = "wave id: " + wave.WaveId + " - (SpawnGroupId[1] does not exist) " + Waves[wave.WaveId].Group1;
          return false;
        }

        if(!SpawnGroups.ContainsKey(Waves[wave.WaveId].Group2))
        {
          errorMsg = "wave id: " + wave.WaveId + " - (SpawnGroupId[2] does not exist) " + Waves[wave.WaveId].Group2;
          return false;
        }

        if(!SpawnGroups.ContainsKey(Waves[wave.WaveId].Group3))
        {
          errorMsg = "wave id: " + wave.WaveId + " - (SpawnGroupId[3] does not exist) " + Waves[wave.WaveId].Group3;
          return false;
        }

        var spawnGroup1 = SpawnGroups[Waves[wave.WaveId].Group1];
        var spawnGroup2 = SpawnGroups[Waves[wave.WaveId].Group2];
        var spawnGroup3 = SpawnGroups[Waves[wave.WaveId].Group3];

        // An empty spawn-group list passes without error, and only enemy ids are checked here; the
        // other fields of a spawn group are not examined.
        foreach(var spawnGroup in spawnGroup1)
        {
          if(!Enemies.ContainsKey(spawnGroup.EnemyId))
          {
            errorMsg = "spawn group id[1]: " + spawnGroup.GroupId + " - (EnemyId does not exist) " + spawnGroup.EnemyId;
            return false;
          }
        }
        foreach(var spawnGroup in spawnGroup2)
        {
          if(!Enemies.ContainsKey(spawnGroup.EnemyId))
          {
            errorMsg = "spawn group id[2]: " + spawnGroup.GroupId + " - (EnemyId does not exist) " + spawnGroup.EnemyId;
            return false;
          }
        }
        foreach(var spawnGroup in spawnGroup3)
        {
          if(!Enemies.ContainsKey(spawnGroup.EnemyId))
          {
            errorMsg = "spawn group id[3]: " + spawnGroup.GroupId + " - (EnemyId does not exist) " + spawnGroup.EnemyId;
            return false;
          }
        }
      }

      // On success errorMsg is set to an empty string, not null. An out parameter must be assigned
      // on every path before returning.
      errorMsg = string.Empty;
      return true;
    }

    /// <summary>
    /// Collects the gear's six mod slots in slot order, dropping any id that has no entry in
    /// GearMods. It then returns the Amount of the first remaining mod whose Type equals modType,
    /// narrowed to float. If two slots carry the same type, the lower slot wins. No match, or no
    /// resolvable mods, gives 0f.
    /// </summary>
    public float ValueForMod(WeaponMelee gear, string modType)
    {
      var mods = new List<GearMod>();
      var mod1 = GearModForId(gear.GearMod1);
      var mod2 = GearModForId(gear.GearMod2);
      var mod3 = GearModForId(gear.GearMod3);
      var mod4 = GearModForId(gear.GearMod4);
      var mod5 = GearModForId(gear.GearMod5);
      var mod6 = GearModForId(gear.GearMod6);

      // Null checks keep unresolved slots out of the list so FindModWithType never sees a null
      // element. Without them, the lambda in FindModWithType would dereference null.
      if (mod1 != null) { mods.Add(mod1); }
      if (mod2 != null) { mods.Add(mod2); }
      if (mod3 != null) { mods.Add(mod3); }
      if (mod4 != null) { mods.Add(mod4); }
      if (mod5 != null) { mods.Add(mod5); }
      if (mod6 != null) { mods.Add(mod6); }

      var modAmount = FindModWithType(modType, mods);
      return modAmount != null ? (float)modAmount.Amount : 0f;
    }

    /// <summary>
    /// Formats a mod amount for display with a leading plus sign. For "%" the amount is multiplied
    /// by 100, so 0.25 gives "+25%". For "sec" the raw value is followed directly by the unit, so
    /// 1.5 gives "+1.5sec". Any other unit, including null, is dropped, and the amount is rounded
    /// to a whole number with group separators, so 1234.6 gives "+1,235" under an en-US culture.
    /// Decimal and group separators follow the current culture.
    /// </summary>
    public string GetGearModAmountForType(string unit, double amount)
    {
      switch(unit)
      {
        case "%":
          return "+" + (amount*100) + unit;
        case "sec":
          return "+" + amount + unit;
        default:
          return "+" + amount.ToString("N0");
      }
    }

    /// <summary>
    /// Same resolution as the melee overload, reading the six GearMod slots of a ranged weapon.
    /// </summary>
    public float ValueForMod(WeaponRanged gear, string modType)
    {
      var mods = new List<GearMod>();
      var mod1 = GearModForId(gear.GearMod1);
      var mod2 = GearModForId(gear.GearMod2);
      var mod3 = GearModForId(gear.GearMod3);
      var mod4 = GearModForId(gear.GearMod4);
      var mod5 = GearModForId(gear.GearMod5);
      var mod6 = GearModForId(gear.GearMod6);

      if (mod1 != null) { mods.Add(mod1); }
      if (mod2 != null) { mods.Add(mod2); }
      if (mod3 != null) { mods.Add(mod3); }
      if (mod4 != null) { mods.Add(mod4); }
      if (mod5 != null) { mods.Add(mod5); }
      if (mod6 != null) { mods.Add(mod6); }

      var modAmount = FindModWithType(modType, mods);
      return modAmount != null ? (float)modAmount.Amount : 0f;
    }

    /// <summary>
    /// Same resolution as the melee overload, reading the six GearMod slots of an armor piece.
    /// </summary>
    public float ValueForMod(Armor gear, string modType)
    {
      var mods = new List<GearMod>();
      var mod1 = GearModForId(gear.GearMod1);
      var mod2 = GearModForId(gear.GearMod2);
      var mod3 = GearModForId(gear.GearMod3);
      var mod4 = GearModForId(gear.GearMod4);
      var mod5 = GearModForId(gear.GearMod5);
      var mod6 = GearModForId(gear.GearMod6);

      if (mod1 != null) { mods.Add(mod1); }
      if (mod2 != null) { mods.Add(mod2); }
      if (mod3 != null) { mods.Add(mod3); }
      if (mod4 != null) { mods.Add(mod4); }
      if (mod5 != null) { mods.Add(mod5); }
      if (mod6 != null) { mods.Add(mod6); }

      var modAmount = FindModWithType(modType, mods);
      return modAmount != null ? (float)modAmount.Amount : 0f;
    }

    /// <summary>
    /// Sums SpawnTime over every entry of the mission's wave-set list except the last one. Three
    /// entries with spawn times 5, 10 and 20 give 15. A single entry gives 0. An empty list makes
    /// numWaves -1, so the loop never runs and the result is 0. An unknown WaveSetId throws
    /// KeyNotFoundException.
    /// </summary>
    public float TotalWaveSpawnTimeForMission(Mission missionDef)
    {
      var retVal = 0.0f;
      var waveSet = WaveSets[missionDef.WaveSetId];
      // Subtracting one sets the loop bound; it is why the final entry's SpawnTime never enters
      // the total.
      var numWaves = waveSet.Count - 1;

      for (var i = 0; i < numWaves; i++)
      {
        retVal += waveSet[i].SpawnTime;
      }

      return retVal;
    }

    /// <summary>
    /// Id-based wrapper that returns 0f for an unknown mission instead of throwing. The mission's
    /// WaveSetId must still exist in WaveSets.
    /// </summary>
    public float TotalWaveSpawnTimeForMissionId(int id)
    {
      var retVal = 0.0f;
      var mission = MissionDefinitionForId(id);

      if (mission != null)
      {
        retVal = TotalWaveSpawnTimeForMission(mission);
      }

      return retVal;
    }

    /// <summary>
    /// Looks up transitions by the mission's EnvTransitionId and returns null when there is no
    /// entry. The table itself must have been read, because ContainsKey is called on it.
    /// </summary>
    public List<EnvTransition> EnvironmentTransitionsForMission(Mission missionDef)
    {
      return _envTransitions.ContainsKey(missionDef.EnvTransitionId) ? _envTransitions[missionDef.EnvTransitionId] : null;
    }

    /// <summary>
    /// The id-based colour value helpers return 0 for unknown missions. Their Mission overloads
    /// simply read the field and require a non-null def.
    /// </summary>
    public int BlueValueForMissionId(int id)
    {
      return Missions.ContainsKey(id) ? Missions[id].BlueValue : 0;
    }

    public int BlueValueForMission(Mission def)
    {
      return def.BlueValue;
    }

    public int GreenValueForMissionId(int id)
    {
      return Missions.ContainsKey(id) ? Missions[id].GreenValue : 0;
    }

    public int GreenValueForMission(Mission def)
    {
      return def.GreenValue;
    }

    public int RedValueForMissionId(int id)
    {
      return Missions.ContainsKey(id) ? Missions[id].RedValue : 0;
    }

    public int RedValueForMission(Mission def)
    {
      return def.RedValue;
    }

    /// <summary>
    /// Copies all Items values into a new array on each call and scans it linearly. It returns the
    /// first item whose Name equals name, in the dictionary's enumeration order, or null when none
    /// matches. Items must be non-null.
    /// </summary>
    public Item ItemForName (string name)
    {
      return Array.Find(Items.Values.ToArray(), x => x.Name == name); 
    }

    /// <summary>
    /// Builds one text block per table and passes each block to Log.Warning. Missions, Objectives,
    /// Waves, SpawnGroups, Enemies, Characters, Armor, both weapon tables and EnvironmentAssetDMs
    /// are enumerated without null checks, so all must be assigned. The sections from
    /// AssetBundlesDM onward are guarded and print only their header when null. Text is joined by
    /// repeated string concatenation, so cost grows with the square of the output size.
    /// </summary>
    public void LogDataModel()
    {
      var str = "Missions:\n";
      // Each entry is rendered as "key: value", using the value's own ToString.
      foreach (var kvp in Missions)
        {
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
        }
      Log.Warning(str);

      str = "Objectives:\n";
      foreach (var kvp in Objectives)
        {
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
        }
      Log.Warning(str);

      str = "Waves:\n";
      foreach (var kvp in Waves)
        {
        // Waves and SpawnGroups emit a "New" line before each key, separating one record from the
        // next in the log text.
        str += "New\n";
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
        }
      Log.Warning(str);

      str = "Spawn Groups:\n";
      foreach(var kvp in SpawnGroups)
        {
        str += "New\n";
        // A spawn-group key can hold several SpawnGroup records, so each record gets its own line
        // repeating the same key.
        foreach (SpawnGroup value in kvp.Value)
          {
          str += string.Format("{0}: {1}\n", kvp.Key, value);
          }
        }
      Log.Warning(str);

      str = "Enemies:\n";
      foreach (var kvp in Enemies)
        {
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
        }
      Log.Warning(str);

      str = "Characters:\n";
      foreach (var kvp in Characters)
      {
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
      }
      Log.Warning(str);

      str = "Gear:\n";
      foreach (var kvp in Armor)
      {
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
      }
      Log.Warning(str);

      str = "Weapons Ranged:\n";
      foreach (var kvp in WeaponsRanged)
      {
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
      }
      Log.Warning(str);

      str = "Weapons Melee:\n";
      foreach (var kvp in WeaponsMelee)
      {
        str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
      }
      Log.Warning(str);

      str = "Environment Asset DMs:\n";
      // EnvironmentAssetDMs is a list with no keys, so each line holds only the element's text.
      foreach (var kvp in EnvironmentAssetDMs)
      {
        str += string.Format("{0}\n", kvp);
      }
      Log.Warning(str);

      str = "Asset Bundle DMs:\n";
      // The remaining tables are optional in Read and may be null here; the null guard skips
      // enumeration but still logs the header.
      if (AssetBundlesDM != null)
      {
        foreach (var kvp in AssetBundlesDM)
        {
          str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
        }
      }
      Log.Warning(str);

      str = "Gachas:\n";
      if (Gachas != null)
      {
          foreach (var kvp in Gachas)
          {
              str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
          }
      }
      Log.Warning(str);

      str = "Gacha Offers:\n";
      if (GachaOffers != null)
      {
          foreach (var kvp in GachaOffers)
          {
              str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
          }
      }
      Log.Warning(str);

      str = "Items:\n";
      if (Items != null)
      {
          foreach (var kvp in Items)
          {
              str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
          }
      }
      Log.Warning(str);

      str = "EnvTransitions:\n";
      // Reads the backing field directly, which holds the same reference as the EnvTransitions
      // property.
      if (_envTransitions != null)
      {
        foreach (var kvp in _envTransitions)
      {
          str += string.Format("{0}: {1}\n", kvp.Key, kvp.Value);
      }
      }
      Log.Warning(str);
    }

    /// <summary>
    /// Fills this instance from a Thrift protocol, replacing any table whose field id appears in
    /// the stream. Fields are read one at a time until a Stop marker. Each known id is decoded only
    /// when its wire type matches, and anything else is skipped so the stream stays aligned.
    /// Optional fields are assigned through their setters, which raises their __isset flags. The
    /// thirteen required fields are tracked in locals and checked once the struct ends.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      // One local flag per required field. A field that arrives with the wrong wire type is
      // skipped and leaves its flag false, so it later counts as missing just like an absent
      // field.
      bool isset_version = false;
      bool isset_maps = false;
      bool isset_missions = false;
      bool isset_waves = false;
      bool isset_spawnGroups = false;
      bool isset_waveSets = false;
      bool isset_enemies = false;
      bool isset_characters = false;
      bool isset_armor = false;
      bool isset_weaponsRanged = false;
      bool isset_weaponsMelee = false;
      bool isset_environmentAssetDMs = false;
      bool isset_characterAssetDMs = false;
      TField field;
      // Reading must be bracketed by ReadStructBegin and ReadStructEnd, mirroring WriteStructBegin
      // and WriteStructEnd in Write.
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // TType.Stop is the terminator written by WriteFieldStop; only it ends the loop. A stream
        // missing it would keep reading past the struct.
        if (field.Type == TType.Stop)
        {
          break;
        }
        // Dispatch is by numeric field id, so these labels must match the ids assigned in Write.
        // Ids not listed, such as 3 to 8, 14 to 19, 35, 51, 62 and 63, fall through to the default
        // skip.
        switch (field.ID)
        {
          case 1:
            // Version is the only I64 field. A different wire type under id 1 is skipped rather
            // than misread, and the required check then fails.
            if (field.Type == TType.I64)
            {
              Version = iprot.ReadI64();
              isset_version = true;
            }
            else
            {
              // TProtocolUtil.Skip consumes the whole value of the given type, including nested
              // containers, so the next ReadFieldBegin lands on a field header.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct)
            {
              // A fresh Config is created and assigned through the property before it reads
              // itself, which raises __isset.config. Config is not required, so a stream without
              // field 2 leaves it null without raising an error.
              Config = new Config();
              Config.Read(iprot);
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map)
            {
              // The dictionary is replaced rather than merged, so if id 9 appeared twice in one
              // struct, only the second copy would survive. The entry count from ReadMapBegin
              // decides how many key and value pairs are consumed. A repeated key overwrites the
              // earlier value through the indexer rather than throwing as Add would.
              Maps = new Dictionary<int, Map>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Map value = new Map();
                value.Read(iprot);
                Maps[key] = value;
              }
              iprot.ReadMapEnd();
              isset_maps = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Map)
            {
              Missions = new Dictionary<int, Mission>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Mission value = new Mission();
                value.Read(iprot);
                Missions[key] = value;
              }
              iprot.ReadMapEnd();
              isset_missions = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Map)
            {
              Waves = new Dictionary<int, Wave>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Wave value = new Wave();
                value.Read(iprot);
                Waves[key] = value;
              }
              iprot.ReadMapEnd();
              isset_waves = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Map)
            {
              // Spawn groups are a map from an I32 key to a list of structs, so each value has its
              // own ReadListBegin and ReadListEnd nested inside the map loop. The inner index j
              // keeps the list count separate from the outer map count i. Each key's list is fully
              // built before it is stored. Fields 13, 57 to 60, 67, 80 and 92 follow the same
              // nested shape.
              SpawnGroups = new Dictionary<int, List<SpawnGroup>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                List<SpawnGroup> value = new List<SpawnGroup>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  SpawnGroup element = new SpawnGroup();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                SpawnGroups[key] = value;
              }
              iprot.ReadMapEnd();
              isset_spawnGroups = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Map)
            {
              WaveSets = new Dictionary<int, List<WaveSet>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                List<WaveSet> value = new List<WaveSet>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  WaveSet element = new WaveSet();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                WaveSets[key] = value;
              }
              iprot.ReadMapEnd();
              isset_waveSets = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Map)
            {
              Enemies = new Dictionary<int, Enemy>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Enemy value = new Enemy();
                value.Read(iprot);
                Enemies[key] = value;
              }
              iprot.ReadMapEnd();
              isset_enemies = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.Map)
            {
              Characters = new Dictionary<int, Character>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Character value = new Character();
                value.Read(iprot);
                Characters[key] = value;
              }
              iprot.ReadMapEnd();
              isset_characters = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.Map)
            {
              Armor = new Dictionary<int, Armor>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Armor value = new Armor();
                value.Read(iprot);
                Armor[key] = value;
              }
              iprot.ReadMapEnd();
              isset_armor = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.Map)
            {
              WeaponsRanged = new Dictionary<int, WeaponRanged>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                WeaponRanged value = new WeaponRanged();
                value.Read(iprot);
                WeaponsRanged[key] = value;
              }
              iprot.ReadMapEnd();
              isset_weaponsRanged = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == TType.Map)
            {
              WeaponsMelee = new Dictionary<int, WeaponMelee>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                WeaponMelee value = new WeaponMelee();
                value.Read(iprot);
                WeaponsMelee[key] = value;
              }
              iprot.ReadMapEnd();
              isset_weaponsMelee = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 34:
            if (field.Type == TType.List)
            {
              // Assigning the new list through the property raises __isset.characterXP before any
              // element arrives. Elements are then appended through the getter. No local flag is
              // kept, so a stream without field 34 leaves CharacterXP null, and GetLevelForXp
              // needs it set.
              CharacterXP = new List<CharacterXP>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                CharacterXP element = new CharacterXP();
                element.Read(iprot);
                CharacterXP.Add(element);
              }
              iprot.ReadListEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 36:
            if (field.Type == TType.Map)
            {
              // Objectives is optional here, yet LogDataModel and ObjectiveDefinitionForId use it
              // unguarded. Those callers therefore depend on the stream actually containing field
              // 36.
              Objectives = new Dictionary<int, Objective>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Objective value = new Objective();
                value.Read(iprot);
                Objectives[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.List)
            {
              // Field 40 is a required list. Its local flag is set only after ReadListEnd, so a
              // list cut off partway fails in the protocol call before the flag is set.
              EnvironmentAssetDMs = new List<EnvironmentAssetDataModel>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                EnvironmentAssetDataModel element = new EnvironmentAssetDataModel();
                element.Read(iprot);
                EnvironmentAssetDMs.Add(element);
              }
              iprot.ReadListEnd();
              isset_environmentAssetDMs = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 41:
            if (field.Type == TType.List)
            {
              CharacterAssetDMs = new List<CharacterAssetDataModel>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                CharacterAssetDataModel element = new CharacterAssetDataModel();
                element.Read(iprot);
                CharacterAssetDMs.Add(element);
              }
              iprot.ReadListEnd();
              isset_characterAssetDMs = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 50:
            if (field.Type == TType.Map)
            {
              AssetBundlesDM = new Dictionary<int, AssetBundleDataModel>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                AssetBundleDataModel value = new AssetBundleDataModel();
                value.Read(iprot);
                AssetBundlesDM[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 52:
            if (field.Type == TType.Map)
            {
              GearMods = new Dictionary<int, GearMod>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                GearMod value = new GearMod();
                value.Read(iprot);
                GearMods[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 53:
            if (field.Type == TType.Map)
            {
              GearLevelUp = new Dictionary<int, GearLevelUp>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                GearLevelUp value = new GearLevelUp();
                value.Read(iprot);
                GearLevelUp[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 54:
            if (field.Type == TType.Map)
            {
              Gachas = new Dictionary<int, Gacha>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Gacha value = new Gacha();
                value.Read(iprot);
                Gachas[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 55:
            if (field.Type == TType.Map)
            {
              GachaOffers = new Dictionary<int, GachaOffer>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                GachaOffer value = new GachaOffer();
                value.Read(iprot);
                GachaOffers[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 56:
            if (field.Type == TType.Map)
            {
              Items = new Dictionary<int, Item>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Item value = new Item();
                value.Read(iprot);
                Items[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 57:
            if (field.Type == TType.Map)
            {
              CharacterLevelEvolution = new Dictionary<int, List<CharacterLevelEvolution>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                List<CharacterLevelEvolution> value = new List<CharacterLevelEvolution>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  CharacterLevelEvolution element = new CharacterLevelEvolution();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                CharacterLevelEvolution[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 58:
            if (field.Type == TType.Map)
            {
              GachaWeight = new Dictionary<int, List<GachaWeight>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                List<GachaWeight> value = new List<GachaWeight>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  GachaWeight element = new GachaWeight();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                GachaWeight[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 59:
            if (field.Type == TType.Map)
            {
              GachaBucket = new Dictionary<int, List<GachaBucket>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                List<GachaBucket> value = new List<GachaBucket>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  GachaBucket element = new GachaBucket();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                GachaBucket[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 60:
            if (field.Type == TType.Map)
            {
              GachaExtra = new Dictionary<int, List<GachaExtra>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                List<GachaExtra> value = new List<GachaExtra>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  GachaExtra element = new GachaExtra();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                GachaExtra[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 61:
            if (field.Type == TType.Map)
            {
              CharacterSets = new Dictionary<int, CharacterSets>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                CharacterSets value = new CharacterSets();
                value.Read(iprot);
                CharacterSets[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 64:
            if (field.Type == TType.Map)
            {
              Bosses = new Dictionary<int, Boss>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Boss value = new Boss();
                value.Read(iprot);
                Bosses[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 65:
            if (field.Type == TType.Map)
            {
              GachaGuarantee = new Dictionary<int, GachaGuarantee>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                GachaGuarantee value = new GachaGuarantee();
                value.Read(iprot);
                GachaGuarantee[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 66:
            if (field.Type == TType.Map)
            {
              // Keys for this map are strings read with ReadString, not ReadI32. Fields 67, 81,
              // 82, 90 and 92 are also string-keyed, and Write mirrors this with TType.String key
              // headers and WriteString.
              GiftingCampaigns = new Dictionary<string, GiftingCampaign>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                string key = iprot.ReadString();
                GiftingCampaign value = new GiftingCampaign();
                value.Read(iprot);
                GiftingCampaigns[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 67:
            if (field.Type == TType.Map)
            {
              CampaignGifts = new Dictionary<string, List<CampaignGift>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                string key = iprot.ReadString();
                List<CampaignGift> value = new List<CampaignGift>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  CampaignGift element = new CampaignGift();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                CampaignGifts[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 68:
            if (field.Type == TType.Map)
            {
              Tips = new Dictionary<int, Tip>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Tip value = new Tip();
                value.Read(iprot);
                Tips[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 80:
            if (field.Type == TType.Map)
            {
              EnvTransitions = new Dictionary<int, List<EnvTransition>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                List<EnvTransition> value = new List<EnvTransition>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  EnvTransition element = new EnvTransition();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                EnvTransitions[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 81:
            if (field.Type == TType.Map)
            {
              GiftText = new Dictionary<string, GiftText>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                string key = iprot.ReadString();
                GiftText value = new GiftText();
                value.Read(iprot);
                GiftText[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 82:
            if (field.Type == TType.Map)
            {
              TutorialLinks = new Dictionary<string, TutorialLink>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                string key = iprot.ReadString();
                TutorialLink value = new TutorialLink();
                value.Read(iprot);
                TutorialLinks[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 83:
            if (field.Type == TType.List)
            {
              Promos = new List<Promo>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                Promo element = new Promo();
                element.Read(iprot);
                Promos.Add(element);
              }
              iprot.ReadListEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 84:
            if (field.Type == TType.List)
            {
              PlayerRelations = new List<PlayerRelation>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                PlayerRelation element = new PlayerRelation();
                element.Read(iprot);
                PlayerRelations.Add(element);
              }
              iprot.ReadListEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 85:
            if (field.Type == TType.List)
            {
              News = new List<News>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                News element = new News();
                element.Read(iprot);
                News.Add(element);
              }
              iprot.ReadListEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 86:
            if (field.Type == TType.Map)
            {
              Store = new Dictionary<int, StoreItem>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                StoreItem value = new StoreItem();
                value.Read(iprot);
                Store[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 87:
            if (field.Type == TType.Map)
            {
              Inventory = new Dictionary<int, InventoryCategory>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                InventoryCategory value = new InventoryCategory();
                value.Read(iprot);
                Inventory[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 88:
            if (field.Type == TType.List)
            {
              LocalNotifications = new List<LocalNotification>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                LocalNotification element = new LocalNotification();
                element.Read(iprot);
                LocalNotifications.Add(element);
              }
              iprot.ReadListEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 89:
            if (field.Type == TType.Map)
            {
              TutorialText = new Dictionary<int, TutorialTextEntry>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                TutorialTextEntry value = new TutorialTextEntry();
                value.Read(iprot);
                TutorialText[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 90:
            if (field.Type == TType.Map)
            {
              AscBonus = new Dictionary<string, AscBonus>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                string key = iprot.ReadString();
                AscBonus value = new AscBonus();
                value.Read(iprot);
                AscBonus[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 91:
            if (field.Type == TType.List)
            {
              PromoButtons = new List<PromoButton>();
              TList list = iprot.ReadListBegin();
              for (int i = 0; i < list.Count; i++)
              {
                PromoButton element = new PromoButton();
                element.Read(iprot);
                PromoButtons.Add(element);
              }
              iprot.ReadListEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 92:
            if (field.Type == TType.Map)
            {
              EnemyTuning = new Dictionary<string, List<EnemyTuningValue>>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                string key = iprot.ReadString();
                List<EnemyTuningValue> value = new List<EnemyTuningValue>();
                TList list = iprot.ReadListBegin();
                for (int j = 0; j < list.Count; j++)
                {
                  EnemyTuningValue element = new EnemyTuningValue();
                  element.Read(iprot);
                  value.Add(element);
                }
                iprot.ReadListEnd();
                EnemyTuning[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 93:
            if (field.Type == TType.Map)
            {
              EnemyAssets = new Dictionary<int, EnemyAsset>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                EnemyAsset value = new EnemyAsset();
                value.Read(iprot);
                EnemyAssets[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 94:
            if (field.Type == TType.Map)
            {
              Cinematics = new Dictionary<int, Cinematic>();
              TMap map = iprot.ReadMapBegin();
              for (int i = 0; i < map.Count; i++)
              {
                int key = iprot.ReadI32();
                Cinematic value = new Cinematic();
                value.Read(iprot);
                Cinematics[key] = value;
              }
              iprot.ReadMapEnd();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field ids are consumed and ignored, so a stream carrying extra fields still
          // reads. Their data is dropped and is not written back by Write.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs for every field, whether decoded or skipped, keeping each field's
        // begin and end calls paired.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The required checks run only after ReadStructEnd, so the full struct is consumed before
      // any exception. A missing field raises TProtocolException with INVALID_DATA without naming
      // which field. Tables already filled during this call stay assigned on the instance when the
      // exception is thrown.
      if (!isset_version)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_maps)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_missions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_waves)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_spawnGroups)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_waveSets)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_enemies)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_characters)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_armor)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_weaponsRanged)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_weaponsMelee)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_environmentAssetDMs)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_characterAssetDMs)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Serializes this instance in ascending field-id order, the same ids Read dispatches on.
    /// Required fields are written unconditionally and their collections must be non-null. Optional
    /// fields are written only when both the value is non-null and its __isset flag is raised.
    /// Md5Hash and any fields that Read skipped are not written.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("DataModel");
      oprot.WriteStructBegin(struc);
      // A single TField is reused, with Name, Type and ID overwritten before each WriteFieldBegin.
      // Only the ID and Type drive Read on the other side.
      TField field = new TField();
      field.Name = "version";
      field.Type = TType.I64;
      field.ID = 1;
      // Version goes out as I64 field 1 even when it was never assigned, in which case it is 0.
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Version);
      oprot.WriteFieldEnd();
      // A Config set to null through its property still has its flag raised, so both conditions
      // are needed to leave it out. Every optional field below uses the same two-part test.
      if (Config != null && __isset.config)
      {
        field.Name = "config";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        Config.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The required maps are written without null checks. Maps, Missions, Waves, SpawnGroups,
      // WaveSets, Enemies, Characters, Armor, WeaponsRanged, WeaponsMelee and both asset lists
      // must all be non-null, or reading Count throws NullReferenceException.
      field.Name = "maps";
      field.Type = TType.Map;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      // The map header carries the key type, value type and entry count. Read uses that count to
      // know how many pairs follow, so exactly Maps.Count pairs must be written after it. Pairs go
      // out in the dictionary's enumeration order.
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Maps.Count));
      foreach (int key in Maps.Keys)
      {
        oprot.WriteI32(key);
        Maps[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "missions";
      field.Type = TType.Map;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Missions.Count));
      foreach (int key in Missions.Keys)
      {
        oprot.WriteI32(key);
        Missions[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "waves";
      field.Type = TType.Map;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Waves.Count));
      foreach (int key in Waves.Keys)
      {
        oprot.WriteI32(key);
        Waves[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "spawnGroups";
      field.Type = TType.Map;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      // For map-of-list fields the value type in the header is TType.List, and each entry writes
      // its own list header with TType.Struct and that list's Count. This matches the nested loops
      // in Read.
      oprot.WriteMapBegin(new TMap(TType.I32, TType.List, SpawnGroups.Count));
      foreach (int key in SpawnGroups.Keys)
      {
        oprot.WriteI32(key);
        oprot.WriteListBegin(new TList(TType.Struct, SpawnGroups[key].Count));
        foreach (SpawnGroup element in SpawnGroups[key])
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "waveSets";
      field.Type = TType.Map;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.List, WaveSets.Count));
      foreach (int key in WaveSets.Keys)
      {
        oprot.WriteI32(key);
        oprot.WriteListBegin(new TList(TType.Struct, WaveSets[key].Count));
        foreach (WaveSet element in WaveSets[key])
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "enemies";
      field.Type = TType.Map;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Enemies.Count));
      foreach (int key in Enemies.Keys)
      {
        oprot.WriteI32(key);
        Enemies[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "characters";
      field.Type = TType.Map;
      field.ID = 30;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Characters.Count));
      foreach (int key in Characters.Keys)
      {
        oprot.WriteI32(key);
        Characters[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "armor";
      field.Type = TType.Map;
      field.ID = 31;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Armor.Count));
      foreach (int key in Armor.Keys)
      {
        oprot.WriteI32(key);
        Armor[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "weaponsRanged";
      field.Type = TType.Map;
      field.ID = 32;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, WeaponsRanged.Count));
      foreach (int key in WeaponsRanged.Keys)
      {
        oprot.WriteI32(key);
        WeaponsRanged[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      field.Name = "weaponsMelee";
      field.Type = TType.Map;
      field.ID = 33;
      oprot.WriteFieldBegin(field);
      oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, WeaponsMelee.Count));
      foreach (int key in WeaponsMelee.Keys)
      {
        oprot.WriteI32(key);
        WeaponsMelee[key].Write(oprot);
      }
      oprot.WriteMapEnd();
      oprot.WriteFieldEnd();
      // CharacterXP is the first optional list. Read accepts its absence, so leaving it out keeps
      // the output readable, though GetLevelForXp then has no table.
      if (CharacterXP != null && __isset.characterXP)
      {
        field.Name = "characterXP";
        field.Type = TType.List;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, CharacterXP.Count));
        foreach (CharacterXP element in CharacterXP)
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (Objectives != null && __isset.objectives)
      {
        field.Name = "objectives";
        field.Type = TType.Map;
        field.ID = 36;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Objectives.Count));
        foreach (int key in Objectives.Keys)
        {
          oprot.WriteI32(key);
          Objectives[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      // This required list and the next, field 41, are written without checking for null, matching
      // the isset checks in Read.
      field.Name = "environmentAssetDMs";
      field.Type = TType.List;
      field.ID = 40;
      oprot.WriteFieldBegin(field);
      oprot.WriteListBegin(new TList(TType.Struct, EnvironmentAssetDMs.Count));
      foreach (EnvironmentAssetDataModel element in EnvironmentAssetDMs)
      {
        element.Write(oprot);
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
      field.Name = "characterAssetDMs";
      field.Type = TType.List;
      field.ID = 41;
      oprot.WriteFieldBegin(field);
      oprot.WriteListBegin(new TList(TType.Struct, CharacterAssetDMs.Count));
      foreach (CharacterAssetDataModel element in CharacterAssetDMs)
      {
        element.Write(oprot);
      }
      oprot.WriteListEnd();
      oprot.WriteFieldEnd();
      if (AssetBundlesDM != null && __isset.assetBundlesDM)
      {
        field.Name = "assetBundlesDM";
        field.Type = TType.Map;
        field.ID = 50;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, AssetBundlesDM.Count));
        foreach (int key in AssetBundlesDM.Keys)
        {
          oprot.WriteI32(key);
          AssetBundlesDM[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GearMods != null && __isset.gearMods)
      {
        field.Name = "gearMods";
        field.Type = TType.Map;
        field.ID = 52;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, GearMods.Count));
        foreach (int key in GearMods.Keys)
        {
          oprot.WriteI32(key);
          GearMods[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GearLevelUp != null && __isset.gearLevelUp)
      {
        field.Name = "gearLevelUp";
        field.Type = TType.Map;
        field.ID = 53;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, GearLevelUp.Count));
        foreach (int key in GearLevelUp.Keys)
        {
          oprot.WriteI32(key);
          GearLevelUp[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (Gachas != null && __isset.gachas)
      {
        field.Name = "gachas";
        field.Type = TType.Map;
        field.ID = 54;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Gachas.Count));
        foreach (int key in Gachas.Keys)
        {
          oprot.WriteI32(key);
          Gachas[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GachaOffers != null && __isset.gachaOffers)
      {
        field.Name = "gachaOffers";
        field.Type = TType.Map;
        field.ID = 55;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, GachaOffers.Count));
        foreach (int key in GachaOffers.Keys)
        {
          oprot.WriteI32(key);
          GachaOffers[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (Items != null && __isset.items)
      {
        field.Name = "items";
        field.Type = TType.Map;
        field.ID = 56;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Items.Count));
        foreach (int key in Items.Keys)
        {
          oprot.WriteI32(key);
          Items[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (CharacterLevelEvolution != null && __isset.characterLevelEvolution)
      {
        field.Name = "characterLevelEvolution";
        field.Type = TType.Map;
        field.ID = 57;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, CharacterLevelEvolution.Count));
        foreach (int key in CharacterLevelEvolution.Keys)
        {
          oprot.WriteI32(key);
          oprot.WriteListBegin(new TList(TType.Struct, CharacterLevelEvolution[key].Count));
          foreach (CharacterLevelEvolution element in CharacterLevelEvolution[key])
          {
            element.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GachaWeight != null && __isset.gachaWeight)
      {
        field.Name = "gachaWeight";
        field.Type = TType.Map;
        field.ID = 58;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, GachaWeight.Count));
        foreach (int key in GachaWeight.Keys)
        {
          oprot.WriteI32(key);
          oprot.WriteListBegin(new TList(TType.Struct, GachaWeight[key].Count));
          foreach (GachaWeight element in GachaWeight[key])
          {
            element.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GachaBucket != null && __isset.gachaBucket)
      {
        field.Name = "gachaBucket";
        field.Type = TType.Map;
        field.ID = 59;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, GachaBucket.Count));
        foreach (int key in GachaBucket.Keys)
        {
          oprot.WriteI32(key);
          oprot.WriteListBegin(new TList(TType.Struct, GachaBucket[key].Count));
          foreach (GachaBucket element in GachaBucket[key])
          {
            element.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GachaExtra != null && __isset.gachaExtra)
      {
        field.Name = "gachaExtra";
        field.Type = TType.Map;
        field.ID = 60;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, GachaExtra.Count));
        foreach (int key in GachaExtra.Keys)
        {
          oprot.WriteI32(key);
          oprot.WriteListBegin(new TList(TType.Struct, GachaExtra[key].Count));
          foreach (GachaExtra element in GachaExtra[key])
          {
            element.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (CharacterSets != null && __isset.characterSets)
      {
        field.Name = "characterSets";
        field.Type = TType.Map;
        field.ID = 61;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, CharacterSets.Count));
        foreach (int key in CharacterSets.Keys)
        {
          oprot.WriteI32(key);
          CharacterSets[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (Bosses != null && __isset.bosses)
      {
        field.Name = "bosses";
        field.Type = TType.Map;
        field.ID = 64;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Bosses.Count));
        foreach (int key in Bosses.Keys)
        {
          oprot.WriteI32(key);
          Bosses[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GachaGuarantee != null && __isset.gachaGuarantee)
      {
        field.Name = "gachaGuarantee";
        field.Type = TType.Map;
        field.ID = 65;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, GachaGuarantee.Count));
        foreach (int key in GachaGuarantee.Keys)
        {
          oprot.WriteI32(key);
          GachaGuarantee[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GiftingCampaigns != null && __isset.giftingCampaigns)
      {
        field.Name = "giftingCampaigns";
        field.Type = TType.Map;
        field.ID = 66;
        oprot.WriteFieldBegin(field);
        // String-keyed maps declare TType.String as the key type and write keys with WriteString,
        // matching the ReadString calls for this field id in Read.
        oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, GiftingCampaigns.Count));
        foreach (string key in GiftingCampaigns.Keys)
        {
          oprot.WriteString(key);
          GiftingCampaigns[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (CampaignGifts != null && __isset.campaignGifts)
      {
        field.Name = "campaignGifts";
        field.Type = TType.Map;
        field.ID = 67;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.String, TType.List, CampaignGifts.Count));
        foreach (string key in CampaignGifts.Keys)
        {
          oprot.WriteString(key);
          oprot.WriteListBegin(new TList(TType.Struct, CampaignGifts[key].Count));
          foreach (CampaignGift element in CampaignGifts[key])
          {
            element.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (Tips != null && __isset.tips)
      {
        field.Name = "tips";
        field.Type = TType.Map;
        field.ID = 68;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Tips.Count));
        foreach (int key in Tips.Keys)
        {
          oprot.WriteI32(key);
          Tips[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (EnvTransitions != null && __isset.envTransitions)
      {
        field.Name = "envTransitions";
        field.Type = TType.Map;
        field.ID = 80;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, EnvTransitions.Count));
        foreach (int key in EnvTransitions.Keys)
        {
          oprot.WriteI32(key);
          oprot.WriteListBegin(new TList(TType.Struct, EnvTransitions[key].Count));
          foreach (EnvTransition element in EnvTransitions[key])
          {
            element.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (GiftText != null && __isset.giftText)
      {
        field.Name = "giftText";
        field.Type = TType.Map;
        field.ID = 81;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, GiftText.Count));
        foreach (string key in GiftText.Keys)
        {
          oprot.WriteString(key);
          GiftText[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (TutorialLinks != null && __isset.tutorialLinks)
      {
        field.Name = "tutorialLinks";
        field.Type = TType.Map;
        field.ID = 82;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, TutorialLinks.Count));
        foreach (string key in TutorialLinks.Keys)
        {
          oprot.WriteString(key);
          TutorialLinks[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (Promos != null && __isset.promos)
      {
        field.Name = "promos";
        field.Type = TType.List;
        field.ID = 83;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, Promos.Count));
        foreach (Promo element in Promos)
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (PlayerRelations != null && __isset.playerRelations)
      {
        field.Name = "playerRelations";
        field.Type = TType.List;
        field.ID = 84;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, PlayerRelations.Count));
        foreach (PlayerRelation element in PlayerRelations)
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (News != null && __isset.news)
      {
        field.Name = "news";
        field.Type = TType.List;
        field.ID = 85;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, News.Count));
        foreach (News element in News)
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (Store != null && __isset.store)
      {
        field.Name = "store";
        field.Type = TType.Map;
        field.ID = 86;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Store.Count));
        foreach (int key in Store.Keys)
        {
          oprot.WriteI32(key);
          Store[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (Inventory != null && __isset.inventory)
      {
        field.Name = "inventory";
        field.Type = TType.Map;
        field.ID = 87;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Inventory.Count));
        foreach (int key in Inventory.Keys)
        {
          oprot.WriteI32(key);
          Inventory[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (LocalNotifications != null && __isset.localNotifications)
      {
        field.Name = "localNotifications";
        field.Type = TType.List;
        field.ID = 88;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, LocalNotifications.Count));
        foreach (LocalNotification element in LocalNotifications)
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (TutorialText != null && __isset.tutorialText)
      {
        field.Name = "tutorialText";
        field.Type = TType.Map;
        field.ID = 89;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, TutorialText.Count));
        foreach (int key in TutorialText.Keys)
        {
          oprot.WriteI32(key);
          TutorialText[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (AscBonus != null && __isset.ascBonus)
      {
        field.Name = "ascBonus";
        field.Type = TType.Map;
        field.ID = 90;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, AscBonus.Count));
        foreach (string key in AscBonus.Keys)
        {
          oprot.WriteString(key);
          AscBonus[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (PromoButtons != null && __isset.promoButtons)
      {
        field.Name = "promoButtons";
        field.Type = TType.List;
        field.ID = 91;
        oprot.WriteFieldBegin(field);
        oprot.WriteListBegin(new TList(TType.Struct, PromoButtons.Count));
        foreach (PromoButton element in PromoButtons)
        {
          element.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (EnemyTuning != null && __isset.enemyTuning)
      {
        field.Name = "enemyTuning";
        field.Type = TType.Map;
        field.ID = 92;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.String, TType.List, EnemyTuning.Count));
        foreach (string key in EnemyTuning.Keys)
        {
          oprot.WriteString(key);
          oprot.WriteListBegin(new TList(TType.Struct, EnemyTuning[key].Count));
          foreach (EnemyTuningValue element in EnemyTuning[key])
          {
            element.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (EnemyAssets != null && __isset.enemyAssets)
      {
        field.Name = "enemyAssets";
        field.Type = TType.Map;
        field.ID = 93;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, EnemyAssets.Count));
        foreach (int key in EnemyAssets.Keys)
        {
          oprot.WriteI32(key);
          EnemyAssets[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (Cinematics != null && __isset.cinematics)
      {
        field.Name = "cinematics";
        field.Type = TType.Map;
        field.ID = 94;
        oprot.WriteFieldBegin(field);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Cinematics.Count));
        foreach (int key in Cinematics.Keys)
        {
          oprot.WriteI32(key);
          Cinematics[key].Write(oprot);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      // The stop marker ends Read's field loop. It must come after every field and before
      // WriteStructEnd.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Produces a one-line summary. Version is printed as a number, and Config prints its own text
    /// or "&lt;null&gt;". Every collection goes through StringBuilder.Append(object), which appends
    /// nothing for null and otherwise the object's ToString result. For List and Dictionary that
    /// result is the type name, not the contents, so LogDataModel is the way to see entries.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder("DataModel(");
      sb.Append("Version: ");
      sb.Append(Version);
      sb.Append(",Config: ");
      // Config is guarded here because its contents are rendered. The collections below need no
      // guard, since Append accepts null.
      sb.Append(Config == null ? "<null>" : Config.ToString());
      sb.Append(",Maps: ");
      sb.Append(Maps);
      sb.Append(",Missions: ");
      sb.Append(Missions);
      sb.Append(",Waves: ");
      sb.Append(Waves);
      sb.Append(",SpawnGroups: ");
      sb.Append(SpawnGroups);
      sb.Append(",WaveSets: ");
      sb.Append(WaveSets);
      sb.Append(",Enemies: ");
      sb.Append(Enemies);
      sb.Append(",Characters: ");
      sb.Append(Characters);
      sb.Append(",Armor: ");
      sb.Append(Armor);
      sb.Append(",WeaponsRanged: ");
      sb.Append(WeaponsRanged);
      sb.Append(",WeaponsMelee: ");
      sb.Append(WeaponsMelee);
      sb.Append(",CharacterXP: ");
      sb.Append(CharacterXP);
      sb.Append(",Objectives: ");
      sb.Append(Objectives);
      sb.Append(",EnvironmentAssetDMs: ");
      sb.Append(EnvironmentAssetDMs);
      sb.Append(",CharacterAssetDMs: ");
      sb.Append(CharacterAssetDMs);
      sb.Append(",AssetBundlesDM: ");
      sb.Append(AssetBundlesDM);
      sb.Append(",GearMods: ");
      sb.Append(GearMods);
      sb.Append(",GearLevelUp: ");
      sb.Append(GearLevelUp);
      sb.Append(",Gachas: ");
      sb.Append(Gachas);
      sb.Append(",GachaOffers: ");
      sb.Append(GachaOffers);
      sb.Append(",Items: ");
      sb.Append(Items);
      sb.Append(",CharacterLevelEvolution: ");
      sb.Append(CharacterLevelEvolution);
      sb.Append(",GachaWeight: ");
      sb.Append(GachaWeight);
      sb.Append(",GachaBucket: ");
      sb.Append(GachaBucket);
      sb.Append(",GachaExtra: ");
      sb.Append(GachaExtra);
      sb.Append(",CharacterSets: ");
      sb.Append(CharacterSets);
      sb.Append(",Bosses: ");
      sb.Append(Bosses);
      sb.Append(",GachaGuarantee: ");
      sb.Append(GachaGuarantee);
      sb.Append(",GiftingCampaigns: ");
      sb.Append(GiftingCampaigns);
      sb.Append(",CampaignGifts: ");
      sb.Append(CampaignGifts);
      sb.Append(",Tips: ");
      sb.Append(Tips);
      sb.Append(",EnvTransitions: ");
      sb.Append(EnvTransitions);
      sb.Append(",GiftText: ");
      sb.Append(GiftText);
      sb.Append(",TutorialLinks: ");
      sb.Append(TutorialLinks);
      sb.Append(",Promos: ");
      sb.Append(Promos);
      sb.Append(",PlayerRelations: ");
      sb.Append(PlayerRelations);
      sb.Append(",News: ");
      sb.Append(News);
      sb.Append(",Store: ");
      sb.Append(Store);
      sb.Append(",Inventory: ");
      sb.Append(Inventory);
      sb.Append(",LocalNotifications: ");
      sb.Append(LocalNotifications);
      sb.Append(",TutorialText: ");
      sb.Append(TutorialText);
      sb.Append(",AscBonus: ");
      sb.Append(AscBonus);
      sb.Append(",PromoButtons: ");
      sb.Append(PromoButtons);
      sb.Append(",EnemyTuning: ");
      sb.Append(EnemyTuning);
      sb.Append(",EnemyAssets: ");
      sb.Append(EnemyAssets);
      sb.Append(",Cinematics: ");
      sb.Append(Cinematics);
      sb.Append(")");
      return sb.ToString();
    }

    /// <summary>
    /// One flag per optional field, raised by the property setters and read by Write. There are no
    /// flags for the required fields or for Md5Hash. As a struct, copying __isset into another
    /// variable copies every flag, so changes to such a copy do not reach this instance.
    /// </summary>
    [Serializable]
    public struct Isset
    {
      public bool config;
      public bool characterXP;
      public bool objectives;
      public bool assetBundlesDM;
      public bool gearMods;
      public bool gearLevelUp;
      public bool gachas;
      public bool gachaOffers;
      public bool items;
      public bool characterLevelEvolution;
      public bool gachaWeight;
      public bool gachaBucket;
      public bool gachaExtra;
      public bool characterSets;
      public bool bosses;
      public bool gachaGuarantee;
      public bool giftingCampaigns;
      public bool campaignGifts;
      public bool tips;
      public bool envTransitions;
      public bool giftText;
      public bool tutorialLinks;
      public bool promos;
      public bool playerRelations;
      public bool news;
      public bool store;
      public bool inventory;
      public bool localNotifications;
      public bool tutorialText;
      public bool ascBonus;
      public bool promoButtons;
      public bool enemyTuning;
      public bool enemyAssets;
      public bool cinematics;
    }
  }
}
