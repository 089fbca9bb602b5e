/*
 * Preloads asset bundles in a fixed sequence: first the bundles for what the player owns
 * (characters, melee and ranged weapons, armor, each character's default gear, reachable mission
 * maps), then a non-blocking pass over the tutorial's content and every catalogued bundle. Each
 * step collects bundle ids from the downloaded data model, deduplicated in first-seen order, and
 * hands them to StartAssetLoad, which feeds AssetBundleManager in small batches and can be paused
 * through lockBackgroundDownloadsLazy. After each owned category finishes, its bit is set in
 * statusMask. The data model and user profile must already be loaded before PreloadOwnedAssets
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using ThriftProtocol;
using ThriftDataModel;

public class TF2AssetBundlePreLoader : Singleton<TF2AssetBundlePreLoader> 
{	
	// MAX_IDS_PER_DOWNLOAD: Limits the number of asset bundle ids per call to preload asset bundles
	const int MAX_IDS_PER_DOWNLOAD = 2;
	
	// LAZY_LOCK_POLL_WAIT: The amount of time in seconds to wait (roughly) before rechecking if background downloads are still locked.
	const float LAZY_LOCK_POLL_WAIT = 1.0f;
	
	/// <summary>
	/// Each value past NotStarted is its own bit, so finished categories accumulate in statusMask
	/// with bitwise OR.
	/// </summary>
	public enum TF2AssetPreLoadStatus : int
	{
	    NotStarted       	= 0,
	    Started         	= 1 << 0,
		DoneCharacters   = 1 << 1,
		DoneMelee         = 1 << 2,
		DoneRanged   	= 1 << 3,
		DoneTech  		= 1 << 4,
		DoneDefaultGear 	= 1 << 5,
		DoneMission   	= 1 << 6,
	}
	/// <summary>
	/// Only ever ORed in this class, never cleared, so running PreloadOwnedAssets again keeps flags
	/// from the earlier run.
	/// </summary>
	private TF2AssetPreLoadStatus statusMask = TF2AssetPreLoadStatus.NotStarted;
	// Lazy flag that indicates whether or not to lock out preloading conditionally
	public bool lockBackgroundDownloadsLazy = false;
	
	// Properties
	public TF2AssetPreLoadStatus StatusFlags { get { return statusMask; } }
	
	public bool IsAssetPreLoaded(TF2AssetPreLoadStatus status)
	{
		// True if any bit of the argument is set: asking for DoneMelee | DoneRanged succeeds once
		// either is done, and asking for NotStarted (zero) is always false.
		return ((status & statusMask) != 0);
	}
	// Begin PreloadOwnedAssets 

	// Description: Preloads all the assets the user already owns.  This function should be called before the user can play the game 
	//from loading screen or otherwise.  Ex. character assets, melee weapon assets, etc.
	//
	// Return: IEnumerator
	public System.Collections.IEnumerator PreloadOwnedAssets()
	{
		statusMask |= TF2AssetPreLoadStatus.Started;

		// Pre-load events
		bool isNewUser = UserProfileManager.Instance.UserProfile.IsNewUser();
		// The returned id ties every subtask below and the final LoadEnded call to this one load.
		string analyticsLoadTaskInstanceId = TF2Analytics.Instance.LoadStarted(TF2Analytics.LoadType.LoadingScreen, isNewUser);
		
		{
			string loadSubtaskInstaceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
																					TF2Analytics.LoadSubtype.Characters);
			{
				// Several owned items can share a bundle, so ids go through AddToListIfNotPresent
				// and each bundle is queued once per category.
				List<int> tmpIds = new List<int>();

				foreach(ThriftProtocol.Character character in UserProfileManager.Instance.UserProfile.Inventory.CharacterMap.Values)
				{
					// The inventory entry holds only a definition id; the data model maps it to
					// the character definition, whose bundle id is what gets loaded.
					AddToListIfNotPresent(
						DataModelManager.Instance.DataModel.GetCharacterBundleId(DataModelManager.Instance.DataModel.Characters[character.DefinitionId]),
						tmpIds);
				}

				// Waits for every batch of this category to finish before its Done flag is set.
				yield return StartCoroutine(StartAssetLoad(tmpIds, true));
			}
			// Set only after the load above returns, so IsAssetPreLoaded reports a category as
			// ready once its bundles have been requested and awaited.
			statusMask |= TF2AssetPreLoadStatus.DoneCharacters;
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				
		}
		
		
		{
			string loadSubtaskInstaceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
																					TF2Analytics.LoadSubtype.MeleeWeapons);
			{
				List<int> tmpIds = new List<int>();
				
				foreach (MeleeWeapon gear in UserProfileManager.Instance.UserProfile.Inventory.MeleeWeaponMap.Values)
				{
					AddToListIfNotPresent(DataModelManager.Instance.DataModel.GetMeleeWeaponBundleId(DataModelManager.Instance.DataModel.WeaponsMelee[gear.DefinitionId]), tmpIds);
				}

				yield return StartCoroutine(StartAssetLoad(tmpIds, true));
			}
			statusMask |= TF2AssetPreLoadStatus.DoneMelee;
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				
		}

		{
			string loadSubtaskInstaceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
																					TF2Analytics.LoadSubtype.RangedWeapons);
			{
				List<int> tmpIds = new List<int>();
			
				foreach (RangedWeapon gear in UserProfileManager.Instance.UserProfile.Inventory.RangedWeaponMap.Values)
				{
					AddToListIfNotPresent(DataModelManager.Instance.DataModel.GetRangedWeaponBundleId(DataModelManager.Instance.DataModel.WeaponsRanged[gear.DefinitionId]), tmpIds);
				}

				yield return StartCoroutine(StartAssetLoad(tmpIds, true));
			}
			statusMask |= TF2AssetPreLoadStatus.DoneRanged;
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				
		}
		
		{
			string loadSubtaskInstaceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
																					TF2Analytics.LoadSubtype.Tech);
			{
				List<int> tmpIds = new List<int>();
				
				foreach (ThriftProtocol.Armor gear in UserProfileManager.Instance.UserProfile.Inventory.ArmorMap.Values)
				{
					AddToListIfNotPresent(DataModelManager.Instance.DataModel.GetArmorBundleId(DataModelManager.Instance.DataModel.Armor[gear.DefinitionId]), tmpIds);
				}

				yield return StartCoroutine(StartAssetLoad(tmpIds, true));
			}
			statusMask |= TF2AssetPreLoadStatus.DoneTech;
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				
		}
		
		{
			string loadSubtaskInstaceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
																					TF2Analytics.LoadSubtype.DefaultGear);
			{
				List<int> tmpIds = new List<int>();
				
				// Loads the default armor, melee and ranged bundles of every owned character, even
				// when those items are absent from the inventory maps handled above.
				foreach(ThriftProtocol.Character character in UserProfileManager.Instance.UserProfile.Inventory.CharacterMap.Values)
				{
					ThriftDataModel.Character data = DataModelManager.Instance.DataModel.Characters[character.DefinitionId];

					AddToListIfNotPresent(DataModelManager.Instance.DataModel.GetArmorBundleId(DataModelManager.Instance.DataModel.Armor[data.DefaultArmorId]), tmpIds);
					AddToListIfNotPresent(DataModelManager.Instance.DataModel.GetMeleeWeaponBundleId(DataModelManager.Instance.DataModel.WeaponsMelee[data.DefaultMeleeId]), tmpIds);
					AddToListIfNotPresent(DataModelManager.Instance.DataModel.GetRangedWeaponBundleId(DataModelManager.Instance.DataModel.WeaponsRanged[data.DefaultRangedId]), tmpIds);
				}

				yield return StartCoroutine(StartAssetLoad(tmpIds, true));
			}
			statusMask |= TF2AssetPreLoadStatus.DoneDefaultGear;
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				
		}
		
		{
			string loadSubtaskInstaceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
																					TF2Analytics.LoadSubtype.MissionMap);
			{
				List<int> tmpIds = new List<int>();
				
				// Get the user's map progress and add that to the preload.
				foreach(Mission mission in DataModelManager.Instance.DataModel.Missions.Values)
				{
					// A mission's map is loaded if the player has progress on it, if it has no
					// unlocking mission (negative UnlockedBy), or if its unlocking mission has at
					// least one star; for example, a mission unlocked by one with zero stars is
					// skipped.
					if(UserProfileManager.Instance.UserProfile.MissionProgress.ContainsKey(mission.MissionId)
						|| mission.UnlockedBy < 0
						|| (UserProfileManager.Instance.UserProfile.MissionProgress.ContainsKey(mission.UnlockedBy)
							&& UserProfileManager.Instance.UserProfile.MissionProgress[mission.UnlockedBy].Stars > 0))
					{
						AddToListIfNotPresent(DataModelManager.Instance.DataModel.GetMapBundleId(DataModelManager.Instance.DataModel.Maps[mission.MapId]), tmpIds);
					}
				}
				yield return null;
				
				yield return StartCoroutine(StartAssetLoad(tmpIds, true));
			}
			statusMask |= TF2AssetPreLoadStatus.DoneMission;
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				
		}

		{
			string loadSubtaskInstaceId = TF2Analytics.Instance.LoadSubtaskStarted(analyticsLoadTaskInstanceId, 
																					TF2Analytics.LoadSubtype.QueueBackground);

			DataModel dataModel = DataModelManager.Instance.DataModel;
			
			// Load asset bundle(s) to be stored for unowned content in the background.
			{
				List<int> tmpIds = new List<int>();
				
				// Tutorial environment and enemy bundles are added first, so they sit at the front
				// of the list and go out in the earliest batches.
				if(dataModel.Missions != null)
				{
					Mission tutorialMission = dataModel.Missions[Constants.tutMissionId];
					if(tutorialMission != null)
					{
						// The environment is matched to the tutorial mission by name, not by id.
						EnvironmentAssetDataModel tutorialEnv = dataModel.EnvironmentAssetDMs.Find(delegate(EnvironmentAssetDataModel dm) { return dm.EnvironmentName.Equals(tutorialMission.EnvironmentName); });
						if(tutorialEnv != null)
						{
							AddToListIfNotPresent(dataModel.GetEnvironmentBundleId(tutorialEnv), tmpIds);
						}
						
						List<WaveSet> waveSets = dataModel.WaveSets[tutorialMission.WaveSetId];
						if(waveSets != null)
						{
							foreach(WaveSet waveSet in waveSets)
							{
								Wave wave = dataModel.Waves[waveSet.WaveId];
								if(wave != null)
								{
									// Only the spawn groups in each wave's Group1 are scanned for
									// tutorial enemies.
									List<ThriftDataModel.SpawnGroup> groups = dataModel.SpawnGroups[wave.Group1];
									if(groups != null)
									{
										foreach(ThriftDataModel.SpawnGroup group in groups)
										{
											ThriftDataModel.Enemy enemy = dataModel.Enemies[group.EnemyId];
											if(enemy != null)
											{
												AddToListIfNotPresent(dataModel.GetEnemyAssetBundleId(dataModel.EnemyAssets[enemy.EnemyAssetId]), tmpIds);
											}
										}
									}
								}
							}
						}
					}
				}
				
				// The catalogue-wide loops add every remaining bundle; ids already queued for the
				// tutorial are skipped, keeping their front position.
				foreach(EnemyAsset enemyAsset in dataModel.EnemyAssets.Values)
				{
					AddToListIfNotPresent(dataModel.GetEnemyAssetBundleId(enemyAsset), tmpIds);
				}
				
				foreach(EnvironmentAssetDataModel env in dataModel.EnvironmentAssetDMs)
				{
					AddToListIfNotPresent(dataModel.GetEnvironmentBundleId(env), tmpIds);
				}
				
				foreach(ThriftDataModel.Character data in dataModel.Characters.Values)
				{
					AddToListIfNotPresent(dataModel.GetCharacterBundleId(data), tmpIds);
				}
				
				foreach(WeaponMelee gear in dataModel.WeaponsMelee.Values)
				{
					AddToListIfNotPresent(dataModel.GetMeleeWeaponBundleId(gear), tmpIds);
				}
				
				foreach(WeaponRanged gear in dataModel.WeaponsRanged.Values)
				{
					AddToListIfNotPresent(dataModel.GetRangedWeaponBundleId(gear), tmpIds);
				}
				
				foreach(ThriftDataModel.Armor gear in dataModel.Armor.Values)
				{
					AddToListIfNotPresent(dataModel.GetArmorBundleId(gear), tmpIds);
				}
				
				// All remaining objects (gear, enemies, environments)
				
				yield return StartCoroutine(StartAssetLoad(tmpIds, false));
			}
			// No status flag is set for this background pass; only the analytics subtask is
			// closed.
			TF2Analytics.Instance.LoadSubtaskEnded(analyticsLoadTaskInstanceId, loadSubtaskInstaceId);
				
		}
		
		TF2Analytics.Instance.LoadEnded(analyticsLoadTaskInstanceId, isNewUser);		
	}
	
	// StartAssetLoad()
	
	// Description: Starts the asset load of the specified ids.
	//
	// Parameters:
	//	List<int> bundleIds : Bundle ids to load.
	private System.Collections.IEnumerator StartAssetLoad(List<int> bundleIds, bool isBlockingDownload) 
	{
		int i = 0;
		while(i < bundleIds.Count)
		{		
			// Cuts the list into batches of MAX_IDS_PER_DOWNLOAD: with 5 ids and a batch size of
			// 2, i takes 0, 2 and 4, giving batches of 2, 2 and 1. An empty list yields no batches
			// and returns at once.
			List<int> subList = bundleIds.GetRange(i, (i + MAX_IDS_PER_DOWNLOAD >= bundleIds.Count) ? bundleIds.Count - i : MAX_IDS_PER_DOWNLOAD);
			
			// Checked before each batch and rechecked about once a second, so setting the lock
			// holds back the next batch but does not interrupt one already running; it applies to
			// blocking loads too.
			while(this.lockBackgroundDownloadsLazy)
			{
				yield return new WaitForSeconds(LAZY_LOCK_POLL_WAIT);
			}
			
			// Each batch is awaited before the next one starts, so at most one batch from this
			// coroutine is in flight.
			yield return StartCoroutine(AssetBundleManager.Instance.PreloadAssetBundles(subList.ToArray(), isBlockingDownload));

			i += MAX_IDS_PER_DOWNLOAD;
		}		
	}
	
	// AddToListIfNotPresent
	
	// Description: Boilerplate for adding to a list
	//
	// Parameters:
	//	int		data	: Data to add to the list.
	//	List<int>	list: List to which 'data' is added.
	private void AddToListIfNotPresent(int data, List<int> list)
	{
		// A linear scan per insert; the first occurrence fixes each id's position, which preserves
		// load order.
		if(!list.Contains(data))
		{
			list.Add (data);
		}
	}
	
	// END: PreloadOwnedAssets()
}
