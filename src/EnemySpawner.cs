/*
 * Builds ordered groups of enemies, either from the editor lists or from mission data whose
 * prefabs load from asset bundles. During play it starts each group when its timer runs out or
 * when nothing is alive or queued. Each enemy in a group is fully set up (movement sequences, move
 * events, weapons, combat values) and held inactive in a queue. Queued enemies are released one at
 * a time, spaced by their delays, and return to the cache when they die. Awake must run before
 * Initialize, Initialize must finish before groups advance, and Update does nothing until started
 * is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ThriftDataModel;

/// <summary>
/// Class responsible for spawning and managing all Enemies.
/// </summary>
[RequireComponent(typeof(EnemyAudio))]
public class EnemySpawner : MonoBehaviour {
    /// <summary>
    /// Update returns at once while this is false. Initialize sets it back to false, and nothing in
    /// this class sets it to true.
    /// </summary>
    [HideInInspector]
    public bool started = false;
    /// <summary>
    /// Assigned in Awake, so the most recently woken spawner is the one reached through this field.
    /// </summary>
    public static EnemySpawner instance;

    
    /// <summary>
    /// If set, groups will not spawn until all previously spawn enemies have been killed
    /// </summary>
    public bool waitSpawnNextGroup = false;            // true if a spawn group is finished until all enemies are killed - stage designer can still set the spawn group to come up earlier but the designer can hold off spawning until all enemies are killed
    public bool killLaggards = false;                // true if enemies can be killed when far behind player
    /// <summary>
    /// Enemies whose movement is unbounded get ten times this value. With 15, that is 150 units
    /// behind the player.
    /// </summary>
    public float killDistance = 15f;                    // distance behind player when an enemy will be killed

    /// <summary>
    /// Set from the group's timeLimit each time SpawnEnemyGroup runs, and capped at 5 once the last
    /// group has been reached.
    /// </summary>
    float timeToNextGroupSpawn;                            // time left until the next group spawns
    /// <summary>
    /// Set to the nextSpawnDelay of the enemy just placed. It counts down only while
    /// PathManager.instance exists.
    /// </summary>
    float timeToNextEnemySpawn;

    /// <summary>
    /// SpawnEnemyGroup takes enemy objects from here or creates them from a prefab;
    /// NotifyEnemyDeath stores dead enemies back for reuse.
    /// </summary>
    public InstanceCache enemyCache;                    // used to help recycle unused enemies
    /// <summary>
    /// Holds enemies that are fully configured but inactive. Update counts them as alive, so a
    /// queued group also holds back the next group.
    /// </summary>
    List<Enemy> enemiesToSpawn;                            // a list of enemies waiting to be spawned
    /// <summary>
    /// Enemies a spawn point has placed. They leave this list only in NotifyEnemyDeath.
    /// </summary>
    List<Enemy> activeEnemies;
    
    /// <summary>
    /// Looked up by exact name, in the form "&lt;Entrance&gt;_&lt;InitialMode&gt;", to decide
    /// whether an entrance sequence is added.
    /// </summary>
    public List<EntranceMoveSequence> moveEntrances;    // reference to the different move types (linear, tentacle, sine wave, lob, etc.)
    /// <summary>
    /// Templates looked up by exact name and deep-copied for each enemy, so edits made to one
    /// enemy's copy never reach the template.
    /// </summary>
    public List<MoveSequence> movePatterns;             // reference to the different move types (linear, tentacle, sine wave, lob, etc.)
    /// <summary>
    /// Instantiated once for each pooled enemy object that has no move-events child yet.
    /// </summary>
    public GameObject moveEventsPrefab;

    /// <summary>
    /// The first entry whose weaponType matches supplies the ranged weapon prefab.
    /// </summary>
    public List<EnemyWeaponPrefab> weaponPrefabs;

    /// <summary>
    /// Read only in the editor-data path, to fill the second set of boss combat values.
    /// </summary>
    public List<BossDef> bossDefinitions;
    /// <summary>
    /// In the editor-data path, supplies both the prefabs and every per-enemy setting that
    /// SpawnEnemyGroup copies.
    /// </summary>
    public List<EnemyDef> enemyDefinitions;
    /// <summary>
    /// The next three lists are the editor-side group, wave and wave-set definitions.
    /// CreateEnemyWavesDebug resolves them by id.
    /// </summary>
    public List<EnemySpawnGroup> enemySpawnGroups;
    public List<EnemyWave> enemyWaves;
    public List<EnemyWaveSet> enemyWaveSets;
    
    /// <summary>
    /// The two group lists are alternatives chosen by debugUsingEditorSpawnGroups. Both are indexed
    /// by currSpawnGroupIndex.
    /// </summary>
    List<SpawnGroup> debugSpawnGroups;
    List<SpawnGroup> sequentialSpawnGroups;
    
    /// <summary>
    /// -1 means no group has started. SpawnNextEnemyGroup increments it before indexing, so its
    /// first call spawns group 0.
    /// </summary>
    int currSpawnGroupIndex = -1;
    /// <summary>
    /// Set only by GetEnemyWavesCoroutine once every wave has loaded. The data-model branch of
    /// SpawnNextEnemyGroup ignores calls until then.
    /// </summary>
    bool initialized = false;
    
    /// <summary>
    /// Chooses the editor lists over mission data for building, configuring and advancing groups.
    /// </summary>
    public bool debugUsingEditorSpawnGroups = false;
    
    /// <summary>
    /// Used only for the player's z position in KillLaggards.
    /// </summary>
    public PlayerController playerController;

    public PlayerCollectiblesHandler collectiblesHandler;

    private int _waveCount;
    /// <summary>
    /// Incremented once per SpawnEnemyGroup call and reset to 0 in Initialize.
    /// </summary>
    public int waveCount
    {
        get { return _waveCount; }
        set { _waveCount = value; }
    }
    
    private int _lastEnemyId = -1;
    /// <summary>
    /// Id of the enemy most recently placed by a spawn point. Initialize resets it to -1.
    /// </summary>
    public int lastEnemyId
    {
        get { return _lastEnemyId; }
        set { _lastEnemyId = value; }
    }

    /// <summary>
    /// Creates every container used later. Initialize and Update rely on this having run first.
    /// </summary>
    public void Awake() {
        instance = this;
        enemyCache = new InstanceCache(gameObject);
        enemiesToSpawn = new List<Enemy>();
        activeEnemies = new List<Enemy>();
        debugSpawnGroups = new List<SpawnGroup>();
        sequentialSpawnGroups = new List<SpawnGroup>();
    }

    /// <summary>
    /// Coroutine that resets the spawning state, then builds the groups. The editor branch builds
    /// them in the same frame. The data-model branch yields every frame until loading sets
    /// initialized, so callers should yield on it before setting started.
    /// </summary>
    public IEnumerator Initialize() {
        initialized = false;
        started = false;
        timeToNextGroupSpawn = 0f;
        currSpawnGroupIndex = -1;
        waveCount = 0;
        lastEnemyId = -1;

        if(debugUsingEditorSpawnGroups) {
            // Only the first wave set in the editor list is used.
            CreateEnemyWavesDebug(enemyWaveSets[0]);
        }
        else {
        Singleton<StartupManager>.Instance.Callback(InitializeFromDataModel);
            // GetEnemyWavesCoroutine ends this wait once every wave and enemy has been loaded into
            // sequentialSpawnGroups.
            while(!initialized) {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Returns the first matching definition's prefab. Returns null outside editor mode or when no
    /// definition has this id.
    /// </summary>
    GameObject GetEnemyPrefabDebug(int id) {
        if(debugUsingEditorSpawnGroups) {
            foreach(EnemyDef def in enemyDefinitions) {
                if(def.enemyId == id) {
                    return def.prefab;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Asks MissionManager for the mission's waves and runs the loading coroutine on the list it
    /// passes back.
    /// </summary>
    void InitializeFromDataModel() {
        Singleton<MissionManager>.Instance.GetEnemyWaves(delegate(System.Collections.Generic.List<ThriftProtocol.Mission.EnemyWave> wave) {
            StartCoroutine(GetEnemyWavesCoroutine(wave));
        });
    }

    /// <summary>
    /// Clears any earlier sequence so that a second Initialize replaces the groups rather than
    /// appending to them.
    /// </summary>
    IEnumerator GetEnemyWavesCoroutine(List<ThriftProtocol.Mission.EnemyWave> waves) {
        if(sequentialSpawnGroups == null) {
            sequentialSpawnGroups = new List<SpawnGroup>();
        }
        sequentialSpawnGroups.Clear();

        foreach(ThriftProtocol.Mission.EnemyWave wave in waves) {
            // Waves load one after another, so group order matches wave order even though prefab
            // loading is asynchronous.
            yield return StartCoroutine(AddSpawnGroupToSequence(wave, sequentialSpawnGroups));
        }
        initialized = true;
    }

    /// <summary>
    /// Adds the group to the sequence before any of its enemies have loaded. A wave whose enemies
    /// all fail to load still takes its place as an empty group.
    /// </summary>
    IEnumerator AddSpawnGroupToSequence(ThriftProtocol.Mission.EnemyWave wave, List<SpawnGroup> sequence) {
        SpawnGroup group = new SpawnGroup((float)wave.SpawnTime);
        sequence.Add(group);
        foreach(ThriftProtocol.Mission.Enemy enemy in wave.Enemies) {
            yield return StartCoroutine(AddEnemyToSpawnGroup(enemy, group));
        }
    }

    /// <summary>
    /// Waits for the asset bundle callback; on a load error the enemy is left out of the group.
    /// </summary>
    IEnumerator AddEnemyToSpawnGroup(ThriftProtocol.Mission.Enemy enemy, SpawnGroup group) {
        // complete is set inside the callback, so the loop below works whether the callback runs
        // at once or in a later frame.
        bool complete = false;
        GetEnemyPrefabFromAssetBundle(enemy.EnemyId, delegate(GameObject go) {
            if(go != null) {
                group.Add(enemy.EnemyId, go, enemy.TimeDelay, enemy);
            }
            complete = true;
        });

        while(!complete) {
            yield return null;
        }
    }

    /// <summary>
    /// Resolves enemy id to asset id to bundle id through the data model, then loads the named
    /// asset from that bundle. onComplete receives null when the bundle fails, or when the cast to
    /// GameObject fails because the loaded asset is another type.
    /// </summary>
    void GetEnemyPrefabFromAssetBundle(int enemyId, System.Action<GameObject> onComplete) {
        ThriftDataModel.Enemy modelEnemy = Singleton<DataModelManager>.Instance.DataModel.Enemies[enemyId];
        ThriftDataModel.EnemyAsset enemyAsset = Singleton<DataModelManager>.Instance.DataModel.EnemyAssets[modelEnemy.EnemyAssetId];
        int bundle = Singleton<DataModelManager>.Instance.DataModel.GetEnemyAssetBundleId(enemyAsset);
        Singleton<AssetBundleManager>.Instance.GetAssetBundle(bundle, (err, ab, dm) => {
            if(err == null) {
                GameObject go = ab.Load(enemyAsset.Asset, typeof(GameObject)) as GameObject;
                if(onComplete != null) {
                    onComplete(go);
                }
            }
            else {
                Debug.LogError("Could not load asset bundle for enemy " + enemyId + ": " + err);
                if(onComplete != null) {
                    onComplete(null);
                }
            }
        });
    }

    /// <summary>
    /// Order matters within a frame. The group timer runs first, then one queued enemy may spawn,
    /// then the alive count can start the next group, then laggards are removed.
    /// </summary>
    void Update () {
        if(!started) {
            return;
        }

        bool spawnedNextEnemyGroup = false;
        // True once the last group has started or the index has gone past it. With 3 groups, an
        // index of 2 caps the timer at 5 seconds. SpawnNextEnemyGroup keeps being called after the
        // last group so it can check for the end of the mission.
        if(currSpawnGroupIndex >= (debugUsingEditorSpawnGroups ? debugSpawnGroups.Count : sequentialSpawnGroups.Count) - 1) {
            // force the spawner to finish early if we've reached the last spawn group and we don't have much time to spawn the next group
            timeToNextGroupSpawn = Mathf.Min(timeToNextGroupSpawn, 5f);
        }
        timeToNextGroupSpawn -= Time.deltaTime;
        // spawnedNextEnemyGroup keeps the timer path and the all-dead path from both advancing the
        // group index in the same frame. With waitSpawnNextGroup on, only the all-dead path runs.
        if(!waitSpawnNextGroup && !spawnedNextEnemyGroup && timeToNextGroupSpawn <= 0f) {
            spawnedNextEnemyGroup = true;
            SpawnNextEnemyGroup();    //spawn the next spawn grouup
        }
        if(PathManager.instance != null) {
            timeToNextEnemySpawn -= Time.deltaTime;
            // At most one enemy spawns per frame. If the attempt finds no spawn point, the timer
            // stays at or below 0 and another random enemy is tried next frame.
            if(timeToNextEnemySpawn <= 0f && enemiesToSpawn.Count > 0) {        //keep spawning the next ship while there are more ships left to be spawned
                TryToSpawnEnemy(enemiesToSpawn[UnityEngine.Random.Range(0, enemiesToSpawn.Count)]);    // choose a random ship to spwan so the enemy has a chance for different entrances (this is called often to catch when there is time between the end of a rotation and the start of a new one)
            }
            
            // Starts from the queue length, so enemies that are waiting to spawn count as alive.
            int numEnemiesAlive = enemiesToSpawn.Count;                    //count the number of live enemies
            foreach(Enemy enemy in activeEnemies) {                    // this includes the isLive (robots) and extra lives (flying and charger) so we can use this to start the next group if no enemies are left on the field
                if(enemy.isLive) {
                    numEnemiesAlive++;
                }
            }
            
            // With waitSpawnNextGroup off, the next group starts as soon as nothing is alive or
            // queued, without waiting for the timer; with it on, once the timer is out and nothing
            // is alive or queued.
            if((!waitSpawnNextGroup || timeToNextGroupSpawn <= 0f) && !spawnedNextEnemyGroup && numEnemiesAlive == 0) {
                spawnedNextEnemyGroup = true;
                SpawnNextEnemyGroup();        //spawn the next spawn grouup
            }
            
            if(killLaggards) {
                // Runs after the group checks, so enemies killed here only count toward the alive
                // total in the next frame.
                KillLaggards();
            }
        }
    }

    /// <summary>
    /// Moves to the next group in whichever list is in use. Past the end it starts nothing and only
    /// ends the mission when no enemy is active or queued and no collectible is live. If that check
    /// fails, the next timer or all-dead trigger checks again with an even higher index.
    /// </summary>
    void SpawnNextEnemyGroup() {
        if(debugUsingEditorSpawnGroups) {
            
            //check if stage over
            
            currSpawnGroupIndex++;
            if(currSpawnGroupIndex >= debugSpawnGroups.Count) {
                // activeEnemies.Count includes entries whose isLive is false, so this check is
                // stricter than the alive count in Update.
                if(activeEnemies.Count + enemiesToSpawn.Count <= 0 && CollectibleGenerator.instance.NumLiveInstances() == 0) {
                    // Mission over!
                    PlayerController.instance.uiController.Hide();
                    Singleton<MissionManager>.Instance.EndMission();
                }
            }
            else {
                SpawnEnemyGroup(debugSpawnGroups[currSpawnGroupIndex]);
            }
        }
        else {
            // Before loading finishes or outside a running mission, the call is dropped without
            // advancing the index.
            if(initialized && Singleton<MissionManager>.Instance.inProgress) {

                //check if stage over
                    
                currSpawnGroupIndex++;
                if(currSpawnGroupIndex >= sequentialSpawnGroups.Count) {
                    if(activeEnemies.Count + enemiesToSpawn.Count <= 0 && CollectibleGenerator.instance.NumLiveInstances() == 0) {
                        // Mission over!
                        PlayerController.instance.uiController.Hide();
                        Singleton<MissionManager>.Instance.EndMission();
                    }
                }
                else {
                    SpawnEnemyGroup(sequentialSpawnGroups[currSpawnGroupIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Makes one spawn group per wave-set node. For each, it finds the wave by id, picks one of the
    /// wave's groups by weight, and adds each enemy of that group with its own probability, count
    /// times. Missing waves, groups or enemy definitions are reported with Debug.LogError.
    /// </summary>
    void CreateEnemyWavesDebug(EnemyWaveSet waveSet) {
        bool found = false;
        foreach(EnemyWaveSetNode set in waveSet.waves) {
            Debug.Log("Creating debug spawn group for wave " + set.waveId);
            SpawnGroup spawnGroup = new SpawnGroup(set.spawnTime);
            debugSpawnGroups.Add(spawnGroup);

            foreach(EnemyWave wave in enemyWaves) {
                if(wave.waveId == set.waveId) {
        
                    float totalWeight = 0f;
                    foreach (EnemyWaveNode group in wave.groups) {
                        totalWeight += group.weight;
                    }
                    // This is a roulette pick. With weights 2, 1, 1 the total is 4; a target of
                    // 2.5 passes running sums 2 and 3 and picks the second group. A target of 0
                    // picks the first group even when its weight is 0.
                    float targetWeight = UnityEngine.Random.Range(0f, totalWeight);
                    float currWeight = 0f;
                    foreach (EnemyWaveNode group in wave.groups) {
                        currWeight += group.weight;
                        if (currWeight >= targetWeight) {
                            foreach (EnemySpawnGroup enemySpawnGroup in enemySpawnGroups) {
                                if (enemySpawnGroup.groupId == group.groupId) {
                                    foreach (EnemySpawnGroupNode enemy in enemySpawnGroup.enemies) {
                                        found = false;
                                        foreach (EnemyDef defn in enemyDefinitions) {
                                            if (defn.enemyId == enemy.enemyId) {
                                                found = true;
                                                // The probability is clamped to 0–1, so a value of 1
                                                // or more always adds the enemy, and 0 or less adds
                                                // it only when the random draw is exactly 0.
                                                if (UnityEngine.Random.Range(0f, 1f) <= Mathf.Clamp01(enemy.probability)) {
                                                    Debug.Log("Adding enemy " + enemy.enemyId + " (count=" + enemy.count + ")");
                                                    for(int i = 0; i < enemy.count; i++) {
                                                        ThriftProtocol.Mission.Enemy enemyInfo = new ThriftProtocol.Mission.Enemy();
                                                        // Green and red are each set with a 50% chance. Blue
                                                        // is forced to 1 when both are 0, so every enemy has
                                                        // at least one spark colour.
                                                        enemyInfo.GreenSparks = (UnityEngine.Random.Range(0f, 1f) < 0.5f ? 1 : 0);
                                                        enemyInfo.RedSparks = (UnityEngine.Random.Range(0f, 1f) < 0.5f ? 1 : 0);
                                                        enemyInfo.BlueSparks = ((enemyInfo.GreenSparks == 0 && enemyInfo.RedSparks == 0) ? 1 : (UnityEngine.Random.Range(0f, 1f) < 0.5f ? 1 : 0));

                                                        // Each copy waits a random 1 to 3 seconds before the
                                                        // next enemy may spawn.
                                                        spawnGroup.Add(enemy.enemyId, GetEnemyPrefabDebug(enemy.enemyId), UnityEngine.Random.Range(1f, 3f), enemyInfo);
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        if (!found) {
                                            Debug.LogError("Could not find enemy " + enemy.enemyId);
                                            found = true;
                                        }
                                    }
                                    break;
                                }
                            }
                            if (!found) {
                                Debug.LogError("Could not find spawn group " + group.groupId);
                                found = true;
                            }
                            break;
                        }
                    }
                    if (!found) {
                        Debug.LogError("Could not select spawn group based on weight. totalWeight=" + totalWeight + ", val=" + targetWeight);
                        found = true;
                    }
                    break;
                }
            }

            if (!found) {
                Debug.LogError("Could not find wave definition " + set.waveId);
                found = true;
            }
        }
    }

   	/// <summary>
   	/// Configures every enemy in the group and puts it in the spawn queue. Index i refers to the
   	/// same enemy in group.enemyIds, prefabs, timeDelays and enemyInfo. When advanceNextSpawnTime
   	/// is true, the group timer restarts from the group's timeLimit.
   	/// </summary>
   	void SpawnEnemyGroup(SpawnGroup group, bool advanceNextSpawnTime=true) {
        waveCount++;
        if(advanceNextSpawnTime) {
            timeToNextGroupSpawn = group.timeLimit;
        }

        MoveSequence move;
        string name;

        for(int i = 0; i < group.enemyIds.Count; i++) {
            // Fresh records mean an editor id with no definition keeps default values, and a
            // non-boss gets an empty Boss record for UpdateCombatParameters.
            ThriftDataModel.Enemy enemy = new ThriftDataModel.Enemy();
            ThriftDataModel.Boss boss = new ThriftDataModel.Boss();
            if(debugUsingEditorSpawnGroups) {
                foreach(EnemyDef def in enemyDefinitions) {
                    if(def.enemyId == group.enemyIds[i]) {
                        enemy.EnemyId = def.enemyId;
                        enemy.AppearType = def.entrance.ToString();
                        enemy.TargetDistance = def.targetDistance;
                        enemy.MoveType = def.attackPattern.ToString();
                        enemy.FlyerDuration = (int)def.altDuration;
                        enemy.InitialMode = def.startingForm.ToString();
                        enemy.Ltv = (int)def.lifetime;
                        enemy.RateOfFire = def.rateOfFire;
                        enemy.LengthOfAttack = def.lengthOfAttack;
                        enemy.FrequencyOfAttack = def.frequencyOfAttack;
                        enemy.WarningDuration = def.warningDuration;
                        enemy.DpRanged = def.dpRanged;
                        enemy.DpMelee = def.dpMelee;
                        enemy.Hp = def.hp;
                        enemy.LateralSpeed = def.lateralSpeed;
                        enemy.FireMovement = def.fireMovement;
                        enemy.WeaponType = def.weaponType.ToString();
                        enemy.IsBoss = def.isBoss;
                        enemy.KeepDistance = def.keepDistance;
                        enemy.Reenter = def.reenter;
                        enemy.DartAhead = def.dartAhead;
                        foreach(BossDef b in bossDefinitions) {
                            if(b.enemyId == group.enemyIds[i]) {
                                boss.RateOfFire2 = b.rateOfFire2;
                                boss.LengthOfAttack2 = b.lengthOfAttack2;
                                boss.FrequencyOfAttack2 = b.frequencyOfAttack2;
                                boss.WarningDuration2 = b.warningDuration2;
                                boss.DpRanged2 = b.dpRanged2;
                                boss.FireMovement2 = b.fireMovement2;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            else {
                // In the data-model path, an id with no matching Bosses entry keeps the empty Boss
                // record.
                enemy = Singleton<DataModelManager>.Instance.DataModel.Enemies[group.enemyIds[i]];
                if(Singleton<DataModelManager>.Instance.DataModel.Bosses.ContainsKey(group.enemyIds[i])) {
                    boss = Singleton<DataModelManager>.Instance.DataModel.Bosses[group.enemyIds[i]];
                }
            }
            
            // A recycled enemy keeps the move-events child it was given earlier, so the check
            // below creates one only the first time.
            GameObject go = enemyCache.RetrieveOrCreate<Enemy>(group.prefabs[i]);
            go.transform.parent = transform;
            Enemy enemyObject = go.GetComponent<Enemy>();
            if(enemyObject.moveEventsObject == null) {
                enemyObject.moveEventsObject = Instantiate(moveEventsPrefab) as GameObject;
                enemyObject.moveEventsObject.transform.parent = enemyObject.transform;
            }
            enemyObject.Initialize(group.prefabs[i], group.enemyIds[i], enemy, GetComponent<EnemyAudio>(), group.enemyInfo[i].BlueSparks, group.enemyInfo[i].GreenSparks, group.enemyInfo[i].RedSparks);
            
            enemyObject.nextSpawnDelay = group.timeDelays[i];                // how long the next enemy waits until it calls this function again

            // Use the Entrance type to determine what entrance sequence to load - appear type in Enemy datamodel
            EnemyEntrance entrance = (EnemyEntrance)Enum.Parse( typeof(EnemyEntrance), enemy.AppearType );
            if (entrance == EnemyEntrance.Side) {
                // Range(0,2) on integers returns 0 or 1, so each Side enemy picks Left or Right
                // with equal chance.
                entrance = UnityEngine.Random.Range(0,2) == 0 ? EnemyEntrance.Left : EnemyEntrance.Right;
            }
            if(entrance == EnemyEntrance.Parked) {
                // A Parked entrance always starts in Car mode. Car is then turned into Robot form
                // plus a Transform sequence further down.
                enemy.InitialMode = "Car";
            }
            name = entrance.ToString()+"_"+enemy.InitialMode;
            // A missing entrance sequence is only logged, and the enemy carries on without one.
            if(EntranceMoveSequenceExists(name)) {
                // Entrance sequences should be named:
                // <Entrance>_<InitialMode>
                enemyObject.AddEntranceSequence(entrance.ToString()+"_"+enemy.InitialMode);
            }
            EnemyWeaponType weaponType = (EnemyWeaponType)Enum.Parse(typeof(EnemyWeaponType), enemy.WeaponType);
            EnemyAttackPattern attackPattern = (EnemyAttackPattern )Enum.Parse( typeof(EnemyAttackPattern), enemy.MoveType );
            // The z distance shared by the positioning moves and triggers below. A TargetDistance
            // of 0 gives 50, 0.5 gives 90, and 1 gives 130.
            float brokenTargetDistance = 50f + 80f * (float)enemy.TargetDistance;
            // A Custom pattern skips all movement and event setup. Weapons and combat values below
            // are still applied.
            if(attackPattern != EnemyAttackPattern.Custom) {
                // Any InitialMode other than "Flyer" uses the Ground family, for example
                // "Behind_Ground_Done".
                enemyObject.EnableMoveEventFamily(entrance.ToString()+"_"+(enemy.InitialMode == "Flyer" ? "Flyer" : "Ground")+"_Done");        // after the entrance is done move to position to attack
                if(entrance == EnemyEntrance.Front || entrance == EnemyEntrance.Behind) {
                    name = "GetInPosition_"+entrance+"_"+(enemy.InitialMode == "Flyer" ? "Flyer" : "Ground");
                    move = GetCopyOfMoveSequence(name);
                    // The first action's z target in the copy is replaced by the enemy's own
                    // distance, and the same value goes to the Done event's triggerValue below.
                    move.moveActions[0].zPosition.value = brokenTargetDistance;

                    enemyObject.AddMovementSequence(move);
                    enemyObject.EnableMoveEventFamily("GetInPosition_"+entrance);
                    MoveEventTransform timer = enemyObject.EnableMoveEvent("GetInPosition_"+entrance+"_Done") as MoveEventTransform;
                    if(timer != null) {
                        timer.triggerValue = brokenTargetDistance;
                    }
                }
                else if(entrance == EnemyEntrance.Parked) {
                    enemyObject.EnableMoveEventFamily("Parked");
                    MoveEventProximity proximity = enemyObject.EnableMoveEvent("Parked_PlayerClose") as MoveEventProximity;
                    if(proximity != null) {
                        // For a Parked enemy, the distance becomes the proximity event's front
                        // value.
                        proximity.front = brokenTargetDistance;
                    }
                }
                
                EnemyStartingForm startingForm = (EnemyStartingForm)Enum.Parse(typeof(EnemyStartingForm), enemy.InitialMode);
                // Car is turned into Robot here, so the pattern names below are built with
                // "_Robot" and a Transform sequence is added first.
                if(startingForm == EnemyStartingForm.Car) {
                    startingForm = EnemyStartingForm.Robot;
                    name = "Transform";
                    enemyObject.AddMovementSequence(GetCopyOfMoveSequence(name));
                }
                                
                if(attackPattern == EnemyAttackPattern.Random) {
                    // Random is resolved before the name is built and before the Stationary and
                    // weapon checks, so all of them see the chosen pattern.
                    attackPattern = UnityEngine.Random.Range(0, 2) == 0 ? EnemyAttackPattern.LinearZ : EnemyAttackPattern.Circular;
                }
                
                // Builds a name such as "Circular_Flyer". The Fist weapon type overrides it with
                // "Charge_Robot" whatever the pattern.
                name = attackPattern+"_"+startingForm;
                if(weaponType == EnemyWeaponType.Fist) {
                    name = "Charge_Robot";
                }
                move = GetCopyOfMoveSequence(name);

                enemyObject.AddMovementSequence(move);
                // The main movement copy is renamed to one of two fixed names by form, whatever
                // pattern it came from.
                if(startingForm == EnemyStartingForm.Robot) {
                    move.name = "Move_Robot";
                }
                else {
                    move.name = "Move_Alt";
                }

                if(attackPattern == EnemyAttackPattern.Stationary) {
                    name = "StationaryOnLeft";
                    move = GetCopyOfMoveSequence(name);

                    enemyObject.AddMovementSequence(move);
                    enemyObject.EnableMoveEvent("StationaryOnLeft");
                }

                // Every enemy that reaches this point gets the Escape_Robot sequence.
                name = "Escape_Robot";
                move = GetCopyOfMoveSequence(name);
                enemyObject.AddMovementSequence(move);
                                    
                // An alt-form enemy with a positive FlyerDuration switches to Robot after that
                // many seconds. It then follows the same pattern in robot form, for example
                // FlyerDuration 8 with LinearZ gives an 8-second AltToRobot timer and
                // "LinearZ_Robot".
                if(startingForm != EnemyStartingForm.Robot && enemy.FlyerDuration > 0) {       // charger/flyer alt forms
                    name = "Transform";
                    enemyObject.AddMovementSequence(GetCopyOfMoveSequence(name));
                    MoveEventTimer timer = enemyObject.EnableMoveEvent("AltToRobot") as MoveEventTimer;
                            
                    timer.time = (float)enemy.FlyerDuration;

                    name = attackPattern+"_Robot";
                    move = GetCopyOfMoveSequence(name);

                    enemyObject.AddMovementSequence(move);
                    move.name = "Move_Robot";
                }
                
                // Fist also counts here, so every armed enemy gets the Melee sequence and events.
                if(weaponType != EnemyWeaponType.None) {
                    move = GetCopyOfMoveSequence("Melee");
                    enemyObject.AddMovementSequence(move);
                    enemyObject.EnableMoveEventFamily("Melee");
                }
                                
                if(enemy.KeepDistance) {
                    move = GetCopyOfMoveSequence("KeepDistance1");
                    if(entrance == EnemyEntrance.Front || entrance == EnemyEntrance.Behind) {
                        // Only for Front and Behind entrances, the second action of KeepDistance1
                        // targets brokenTargetDistance relative to the target.
                        move.moveActions[1].zPosition.relativeTo = Relation.Target;
                        move.moveActions[1].zPosition.value = brokenTargetDistance;
                    }
                    enemyObject.AddMovementSequence(move);

                    move = GetCopyOfMoveSequence("KeepDistance2");
                    enemyObject.AddMovementSequence(move);
                    enemyObject.EnableMoveEventFamily("KeepDistance");
                }
                                
                if(enemy.Reenter) {
                    move = GetCopyOfMoveSequence("Re-Enter");
                    // Only the fourth action's z target is replaced.
                    move.moveActions[3].zPosition.value = brokenTargetDistance;

                    enemyObject.AddMovementSequence(move);
                    enemyObject.EnableMoveEventFamily("Re-Enter");
                }
                                
                if(enemy.DartAhead) {
                    move = GetCopyOfMoveSequence("DartAhead_FromBehind");
                    enemyObject.AddMovementSequence(move);
                    move = GetCopyOfMoveSequence("DartAhead");
                    move.moveActions[0].zPosition.value = brokenTargetDistance;

                    enemyObject.AddMovementSequence(move);
                    enemyObject.EnableMoveEventFamily("DartAhead");
                    
                    MoveEventTimer timer = enemyObject.EnableMoveEvent("DartAhead") as MoveEventTimer;
                    // The DartAhead event waits for the attack plus its warning, for example
                    // LengthOfAttack 2 and WarningDuration 1 give 3 seconds. DartAhead_Done then
                    // waits FrequencyOfAttack seconds.
                    timer.time = (float)(enemy.LengthOfAttack + enemy.WarningDuration);
                    
                    timer = enemyObject.EnableMoveEvent("DartAhead_Done") as MoveEventTimer;
                    timer.time = (float)enemy.FrequencyOfAttack;
                }

                // A positive Ltv gives the enemy a lifetime in seconds, after which an escape
                // sequence runs.
                if(enemy.Ltv > 0) {
                    // Uses the form after Car has become Robot. A Flyer with no FlyerDuration
                    // escapes as a flyer, and every other case uses ChargeEscape.
                    if(startingForm == EnemyStartingForm.Flyer && enemy.FlyerDuration == 0) {
                        // (we may not need this)
                        name = "Escape_Flyer";
                        move = GetCopyOfMoveSequence(name);
                        enemyObject.AddMovementSequence(move);

                        MoveEventTimer timer = enemyObject.EnableMoveEvent("Escape_Flyer") as MoveEventTimer;
                        timer.time = (float)enemy.Ltv;
                    }
                    else {
                        name = "ChargeEscape";
                        move = GetCopyOfMoveSequence(name);
                        enemyObject.AddMovementSequence(move);

                        MoveEventTimer timer = enemyObject.EnableMoveEvent("ChargeEscape") as MoveEventTimer;
                        timer.time = (float)enemy.Ltv;
                    }
                }

                // Every enemy that reaches this point reacts to being hit and to colliding with
                // another enemy.
                enemyObject.AddMovementSequence(GetCopyOfMoveSequence("GotHit"));
                enemyObject.EnableMoveEvent("GotHit");
                enemyObject.EnableMoveEvent("HitOtherEnemy");
            }

            // Only ranged weapon types get a weapon object. The Robot form always gets one; the
            // Alt form gets one only when InitialMode is exactly "Flyer".
            if(weaponType != EnemyWeaponType.Fist && weaponType != EnemyWeaponType.None) {
                foreach(CharacterFormInfo form in enemyObject.characterForms) {
                    if(form.form == CharacterForm.Robot) {
                        EnemyWeaponRanged weapon = CreateRangedWeapon(form, weaponType);
                        // attackPattern here already has Random resolved, unless the pattern was
                        // Custom, which skipped that step.
                        if(attackPattern == EnemyAttackPattern.Stationary) {    // don't turn towards player if stationary
                            weapon.turnWhenNotFiring = false;
                        }
                    }
                    if(enemy.InitialMode == "Flyer" && form.form == CharacterForm.Alt) {
                        CreateRangedWeapon(form, weaponType);
                    }
                }
            }
            // Combat values are applied after all sequences and weapons are attached.
            enemyObject.UpdateCombatParameters(enemy, boss);

            // The enemy stays inactive until TryToSpawnEnemy finds it a spawn point.
            go.SetActive(false);
            enemiesToSpawn.Add(enemyObject);
        }
	}

    /// <summary>
    /// Finds the first prefab for the weapon type, instantiates it and attaches it to the form's
    /// weapon hook. Returns the EnemyWeaponRanged component of the new object, or null when
    /// weaponType is None.
    /// </summary>
    EnemyWeaponRanged CreateRangedWeapon(CharacterFormInfo formInfo, EnemyWeaponType weaponType) {
        if (weaponType == EnemyWeaponType.None) {
            return null;
        }

        // Get the weapon prefab
        GameObject weaponPrefab = null;
        foreach(EnemyWeaponPrefab def in weaponPrefabs) {
            if(def.weaponType == weaponType) {
                weaponPrefab = def.prefab;
                break;
            }
        }
        if (weaponPrefab == null) {
            Debug.LogError("Could not find enemy weapon prefab for " + weaponType.ToString() + " - check 'Weapon Prefabs' in EnemySpawner object");
        }

        // Instantiate it and attach to the weapon hook for this form
        GameObject weaponGo = Instantiate(weaponPrefab) as GameObject;
        formInfo.AttachWeaponObject(weaponGo);
        
        return weaponGo.GetComponent<EnemyWeaponRanged>();
    }
    
    /// <summary>
    /// Searches by exact name. A miss is logged before false is returned.
    /// </summary>
    bool EntranceMoveSequenceExists(string name) {
        foreach(EntranceMoveSequence move in moveEntrances) {
            if(move.name == name) {
                return true;
            }
        }
        Debug.LogError("Could not find entrance move sequence named '"+name+"'");
        return false;
    }
    
    /// <summary>
    /// Returns a deep copy of the first template with this name. When none matches, it logs an
    /// error and returns null.
    /// </summary>
    MoveSequence GetCopyOfMoveSequence(string name) {
        MoveSequence move = null;
        foreach(MoveSequence m in movePatterns) {
            if(m.name == name) {
                move = MoveSequence.DeepCopy(m);
                break;
            }
        }
        if(move == null) {
            Debug.LogError("Could not find move sequence named '"+name+"'");
        }
        return move;
    }

    /// <summary>
    /// Picks a random valid spawn point for the enemy. The object is made active before the spawn
    /// point tries, and made inactive again if the attempt fails, so the enemy stays queued and
    /// inactive. On success it moves from the queue to activeEnemies and sets the delay before the
    /// next spawn.
    /// </summary>
    void TryToSpawnEnemy(Enemy enemy) {
        List<EnemySpawnPoint> validSpawnPoints = enemy.GetValidSpawnPoints(moveEntrances);	// enemy determines what spawn points are valid for it
        if(validSpawnPoints.Count > 0) {
            EnemySpawnPoint spawnPoint = validSpawnPoints[UnityEngine.Random.Range(0,validSpawnPoints.Count)];
            enemy.gameObject.SetActive(true);
            if(spawnPoint.SpawnEnemy(enemy, moveEntrances)) {
                lastEnemyId = enemy.Id;
                enemiesToSpawn.Remove(enemy);
                activeEnemies.Add(enemy);
                timeToNextEnemySpawn = enemy.nextSpawnDelay;

                // A boss tells the nearest MinigameSceneController above this spawner as soon as
                // it is placed. NotifyEnemyDeath sends the matching BossGone.
                if(enemy.IsBoss()) {
                    MinigameSceneController controller = Utilities.GetComponentInParents<MinigameSceneController>(transform);
                    if(controller != null) {
                        controller.BossEncountered(enemy);
                    }
                }
            }
            else {
                enemy.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Kills any active enemy more than killDistance behind the player on z. With 15, a player at z
    /// 100 kills an enemy at z 80, since 20 is more than 15. An unbounded enemy must be more than
    /// 150 behind.
    /// </summary>
    void KillLaggards() {                    // kills enemies far behind the player
        for(int i = 0; i < activeEnemies.Count; i++) {
            Enemy enemy = activeEnemies[i];
            float distance = killDistance;
            if(enemy.IsMoveUnbounded()) {
                distance *= 10f;
            }
            if(playerController.transform.position.z - enemy.transform.position.z > distance) {
                if(enemy.IsMoveUnbounded()){
                    Debug.LogWarning("Killing unbounded enemy");
                }
                KillEnemy(enemy);
                // Steps back so the same index is checked again after NotifyEnemyDeath removes the
                // killed enemy and the later entries shift down.
                i--;
            }
        }
    }

    /// <summary>
    /// Only starts the enemy's death. The list, cache and boss bookkeeping happen in
    /// NotifyEnemyDeath.
    /// </summary>
    public void KillEnemy(Enemy enemy) {
        enemy.Die();
    }

    /// <summary>
    /// Removing the enemy from activeEnemies is what lets the all-dead check in Update and the
    /// mission-end check in SpawnNextEnemyGroup pass.
    /// </summary>
    public void NotifyEnemyDeath(Enemy enemy) {
        activeEnemies.Remove(enemy);
        enemyCache.Store<Enemy>(enemy);
        if(enemy.IsBoss()) {
            MinigameSceneController controller = Utilities.GetComponentInParents<MinigameSceneController>(transform);
            if(controller != null) {
                controller.BossGone();
            }
        }
    }

}
