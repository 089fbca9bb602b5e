// Mission play rules (player states and forms, damage, death and revive, sparks, stats and
// objectives, combo, time scale and pause, HUD values, the mission's end and its finish request).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;
using DM = ThriftDataModel;
using TP = ThriftProtocol;
using Object = UnityEngine.Object;

/// <summary>
/// What the minigame scene and the character prefab hold: the player with its forms, probes and weapons, the game
/// camera with its modes, the HUD and its objective panel, input, stat tracker, minigame manager and spark generator.
/// </summary>
class PlayRig : IDisposable
{
	public PlayerController player;
	public PlayerStateMachine states;
	public PlayerTransformer forms;
	public Animator robotAnimator;
	public CameraManager cameras;
	public UIController hud;
	public UIObjectiveManager objectives;
	public PlayerStatTracker stats;
	public MiniGameManager game;
	public CollectibleGenerator sparks;
	public EnemySpawner spawner;
	readonly List<GameObject> roots = new List<GameObject>();

	GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		roots.Add(go);
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static T Widget<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = Child(parent, name);
		go.AddComponent<TweenScale>();
		return go.AddComponent<T>();
	}

	static AssetBundle prefabs;

	/// <summary>A prefab: an asset outside the scene, as a bundle gives it.</summary>
	public static GameObject Prefab(string name)
	{
		if (prefabs == null)
		{
			string path = System.IO.Path.Combine(Engine.DataFolder, "test-prefabs");
			System.IO.File.WriteAllText(path, "");
			prefabs = AssetBundle.CreateFromFile(path);
		}
		return (GameObject)prefabs.Load(name, typeof(GameObject));
	}

	static UISprite Button(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<SpriteSwapper>();
		return go.AddComponent<UISprite>();
	}

	/// <summary>With scene set, only the scene's objects: MinigameSceneController loads the character and sets them up.</summary>
	public PlayRig(bool scene = false)
	{
		GameObject misc = Root("Minigame");
		misc.AddComponent<InputController>().enabled = false;
		new GameObject("DamageUI").transform.parent = misc.transform;
		DamageUI damage = misc.transform.GetChild(0).gameObject.AddComponent<DamageUI>();
		damage.damageUIElement = Child(misc, "Overlay");
		DamageUI.instance = damage;
		PlayerStateAudioController audio = misc.AddComponent<PlayerStateAudioController>();

		GameObject hudGo = Root("HUD");
		hud = hudGo.AddComponent<UIController>();
		// The HUD's own frame updates need the loading screen and widgets of the scene: only its calls are used.
		hud.enabled = false;
		objectives = Child(hudGo, "Objective").AddComponent<UIObjectiveManager>();
		objectives.star = Widget<UISprite>(hudGo, "Star");
		objectives.objectiveIntroText = Widget<UILabel>(hudGo, "Intro");
		objectives.objectiveText = Widget<UILabel>(hudGo, "Text");
		objectives.objectiveProgress = Widget<UILabel>(hudGo, "Progress");
		objectives.objectiveTotal = Widget<UILabel>(hudGo, "Total");
		objectives.objectiveSlashText = Widget<UILabel>(hudGo, "Slash");
		hud.objectiveManager = objectives;
		UIActionButtonManager buttons = Child(hudGo, "Buttons").AddComponent<UIActionButtonManager>();
		buttons.jump = Button(hudGo, "Jump");
		buttons.xform = Button(hudGo, "XForm");
		buttons.shoot = Button(hudGo, "Shoot");
		buttons.dash = Button(hudGo, "Dash");
		hud.buttonManager = buttons;

		// The scene's player: built inactive so Awake sees its fields filled, as a loaded scene's would.
		GameObject playerGo = Root("Player");
		playerGo.SetActive(false);
		player = playerGo.AddComponent<PlayerController>();
		player.ramDamageData = new AttackInfo();
		player.dashDamageData = new AttackInfo();
		player.critDashDamageData = new AttackInfo();
		player.DashOffsetNode = Child(playerGo, "DashOffset").transform;
		player.uiController = hud;
		player.audioController = audio;
		player.heavyDamageRatio = 0.25f;
		PlayerAnimationController anim = player.GetComponent<PlayerAnimationController>();
		anim.generalAudio = playerGo.AddComponent<AudioSource>();
		anim.movementAudio = playerGo.AddComponent<AudioSource>();
		anim.runStepsClips = new AudioClip[0];
		anim.damageClips = new AudioClip[0];
		anim.characterAudioClips = new PlayerAnimationController.CharacterAudioClip[0];
		anim.meleeAudioClips = new PlayerAnimationController.MeleeAudioClip[0];
		playerGo.SetActive(true);

		GameObject camGo = Root("GameCamera");
		camGo.AddComponent<Camera>();
		cameras = camGo.AddComponent<CameraManager>();
		cameras.playerController = player;
		foreach (Type mode in new[] { typeof(CameraFollow), typeof(CameraDeathblow), typeof(CameraHighlight), typeof(CameraCarForm), typeof(CameraDash), typeof(CameraRoadRage), typeof(CameraDying), typeof(CameraVictory), typeof(CameraJumpUp), typeof(CameraJumpDown), typeof(CameraJumpHover) })
		{
			((CameraModeInterface)camGo.AddComponent(mode)).targetOffset = new Vector3(0, 5, -10);
		}
		camGo.AddComponent<CameraShake>();

		GameObject statsGo = Root("Stats");
		statsGo.SetActive(false);
		stats = statsGo.AddComponent<PlayerStatTracker>();
		stats.hudController = hud;
		stats.audioController = audio;
		game = statsGo.AddComponent<MiniGameManager>();
		game.playerStats = stats;
		game.playerSM = player.GetComponent<PlayerStateMachine>();
		game.motor = player.GetComponent<PlayerMotor>();
		statsGo.SetActive(true);
		hud.playerStats = stats;

		GameObject sparkGo = Root("Sparks");
		sparks = sparkGo.AddComponent<CollectibleGenerator>();
		sparks.player = player;
		sparks.collectiblePrefabs = new List<Transform>();
		foreach (CollectibleType type in new[] { CollectibleType.SparkBlue, CollectibleType.SparkGreen, CollectibleType.SparkRed })
		{
			GameObject prefab = Prefab("Spark" + type);
			if (prefab.GetComponent<Collectible>() == null)
			{
				prefab.AddComponent<Rigidbody>();
				prefab.AddComponent<Collectible>().type = type;
			}
			sparks.collectiblePrefabs.Add(prefab.transform);
		}
		spawner = Root("EnemySpawner").AddComponent<EnemySpawner>();
		spawner.playerController = player;
		spawner.collectiblesHandler = player.GetComponent<PlayerCollectiblesHandler>();
		Engine.RunFrames(1);
		if (scene)
		{
			return;
		}

		// MinigameSceneController's part: the character under the player, the player from the current character and its
		// gear, then the camera.
		forms = ((GameObject)Object.Instantiate(Character(Prefab("Character")))).GetComponent<PlayerTransformer>();
		forms.transform.parent = playerGo.transform;
		robotAnimator = forms.RobotNode.GetComponentInChildren<Animator>();
		DM.DataModel dm = DataModelManager.Instance.DataModel;
		TP.UserProfile profile = UserProfileManager.Instance.UserProfile;
		TP.Character character = profile.CurrentCharacter;
		TP.EquippedGear gear = profile.EquipmentByCharacterId[character.InstanceId];
		GameObject ranged = Root("Gun");
		ranged.AddComponent<GunController>();
		player.Initialize(forms, Root("Sword"), ranged, dm, character,
			PlayerInventory.GetMeleeWeaponForId(gear.EquippedMeleeWeapon, character.DefinitionId),
			PlayerInventory.GetRangedWeaponForId(gear.EquippedRangedWeapon, character.DefinitionId),
			PlayerInventory.GetArmorForId(gear.EquippedArmor, character.DefinitionId));
		cameras.Init(forms);
		states = player.GetComponent<PlayerStateMachine>();
		// The run starts in car form (Reset), alive and grounded.
		states.AttemptSetState(PlayerActionState.Alive);
		states.AttemptSetState(PlayerActionState.Grounded);
	}

	/// <summary>
	/// An enemy prefab as its bundle holds it (body, forms' animator, mover, death behaviour), taken from the spawner's
	/// pool and set up from the served definition, as SpawnEnemyGroup does.
	/// </summary>
	public Enemy SpawnEnemy(int id, int blue, int green, int red)
	{
		GameObject prefab = EnemyPrefab(Prefab("Enemy" + id));
		GameObject go = spawner.enemyCache.RetrieveOrCreate<Enemy>(prefab);
		go.transform.parent = spawner.transform;
		Enemy enemy = go.GetComponent<Enemy>();
		enemy.Initialize(prefab, id, DataModelManager.Instance.DataModel.Enemies[id], spawner.GetComponent<EnemyAudio>(), blue, green, red);
		return enemy;
	}

	/// <summary>A part of a prefab: an asset as well, placed at z along its parent.</summary>
	public static GameObject Part(GameObject parent, string name, float z = 0)
	{
		GameObject go = Prefab(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(0, 0, z);
		return go;
	}

	/// <summary>
	/// The parts of a character prefab, added to the bundle's blank asset once: the car and robot forms with their
	/// animators, the weapon hooks, the collectors and the probes.
	/// </summary>
	public static GameObject Character(GameObject prefab)
	{
		if (prefab.GetComponent<PlayerTransformer>() == null)
		{
			string name = prefab.name;
			PlayerTransformer forms = prefab.AddComponent<PlayerTransformer>();
			forms.CarNode = Part(prefab, name + "Car");
			forms.RobotNode = Part(prefab, name + "Robot");
			foreach (GameObject node in new[] { forms.CarNode, forms.RobotNode })
			{
				node.AddComponent<PlayerAnimEvents>().damageTransform = node.transform;
				Part(node, node.name + "Mesh").AddComponent<Animator>();
			}
			CharacterWeaponPlacementManager weapons = forms.RobotNode.AddComponent<CharacterWeaponPlacementManager>();
			weapons.meleeWeaponAttach = Part(forms.RobotNode, name + "MeleeHook").transform;
			weapons.rangedWeaponAttach = Part(forms.RobotNode, name + "RangedHook").transform;
			forms.carCollectorCollider = forms.CarNode.AddComponent<CapsuleCollider>();
			forms.robotCollectorCollider = forms.RobotNode.AddComponent<CapsuleCollider>();
			forms.ForwardProbe = Part(prefab, name + "ForwardProbe").transform;
			forms.RamProbe = Part(prefab, name + "RamProbe").transform;
			forms.ForwardProbe.gameObject.AddComponent<MeshRenderer>();
			forms.RamProbe.gameObject.AddComponent<MeshRenderer>();
		}
		return prefab;
	}

	/// <summary>The parts of an enemy prefab, added to the bundle's blank asset once; its robot form holds its weapon.</summary>
	public static GameObject EnemyPrefab(GameObject prefab)
	{
		if (prefab.GetComponent<Enemy>() == null)
		{
			GameObject bot = Prefab(prefab.name + "Bot");
			bot.transform.parent = prefab.transform;
			prefab.AddComponent<Rigidbody>();
			prefab.AddComponent<Motor>();
			prefab.AddComponent<EnemyStateMachine>();
			EnemyAnimationController anim = prefab.AddComponent<EnemyAnimationController>();
			anim.botAnimator = bot.AddComponent<Animator>();
			anim.altAnimator = anim.botAnimator;
			anim.generalAudio = anim.loopingRangedAudio = anim.movementAudio = prefab.AddComponent<AudioSource>();
			prefab.AddComponent<Mover>().moveSequences = new List<MoveSequence>();
			prefab.AddComponent<DeathBehavior>();
			prefab.AddComponent<Enemy>().characterForms = new List<CharacterFormInfo> { new CharacterFormInfo { form = CharacterForm.Robot, gameObject = bot, weaponHook = bot.transform } };
		}
		return prefab;
	}

	static MoveSequence Hold(MoveSequence sequence, WeaponChoice fire)
	{
		// Two actions that keep the robot where it is (the spawner's set-up edits the first two).
		sequence.moveActions = new List<MoveAction>();
		while (sequence.moveActions.Count < 2)
		{
			sequence.moveActions.Add(new MoveAction { minDuration = 100f, maxDuration = 200f, form = CharacterForm.Robot, weapon = fire, xPosition = new TranslationAction(), yPosition = new TranslationAction(), zPosition = new TranslationAction(), rotation = new RotationAction() });
		}
		return sequence;
	}

	/// <summary>
	/// The scene's spawner set-up: the entrance, move patterns and events its enemies take, each holding the robot where
	/// it is and firing as given, and the served enemies' plasma and machine guns, one gun whose shots hit the player.
	/// </summary>
	public void Moves(WeaponChoice fire)
	{
		spawner.moveEntrances = new List<EntranceMoveSequence> { (EntranceMoveSequence)Hold(new EntranceMoveSequence { name = "Front_Robot", maxDistanceToSpawn = float.PositiveInfinity }, fire) };
		spawner.movePatterns = new List<MoveSequence>();
		foreach (string name in new[] { "GetInPosition_Front_Ground", "Moving_Robot", "Escape_Robot", "Melee", "KeepDistance1", "KeepDistance2", "ChargeEscape", "GotHit" })
		{
			spawner.movePatterns.Add(Hold(new MoveSequence { name = name }, fire));
		}
		spawner.moveEventsPrefab = Child(spawner.gameObject, "MoveEvents");
		foreach (string name in new[] { "ChargeEscape", "GetInPosition_Front_Done", "GotHit", "HitOtherEnemy" })
		{
			MoveEvent move = name == "ChargeEscape" ? spawner.moveEventsPrefab.AddComponent<MoveEventTimer>() : spawner.moveEventsPrefab.AddComponent<MoveEvent>();
			move.eventName = name;
			move.sourceMoveSequences = new List<string>();
		}
		GameObject gun = Prefab("Plasma");
		if (gun.GetComponent<EnemyWeaponRanged>() == null)
		{
			GameObject shot = Prefab("PlasmaShot");
			shot.AddComponent<Rigidbody>();
			Projectile projectile = shot.AddComponent<Projectile>();
			projectile.damage = new AttackInfo();
			projectile.instantHitChance = 1;
			projectile.speedRelativeToShooter = false;
			projectile.lifespan = 1;
			EnemyWeaponRanged weapon = gun.AddComponent<EnemyWeaponRanged>();
			weapon.projectilePrefab = shot;
			weapon.fireAtPlayer = true;
		}
		spawner.weaponPrefabs = new List<EnemyWeaponPrefab> { new EnemyWeaponPrefab { weaponType = EnemyWeaponType.Plasma, prefab = gun }, new EnemyWeaponPrefab { weaponType = EnemyWeaponType.Machine, prefab = gun } };
	}

	/// <summary>What was set on the robot's animator (the stand-in keeps it, Unity 4's Animator can't be read back).</summary>
	public object Parameter(string name)
	{
		var values = (Dictionary<string, object>)typeof(Animator).GetField("parameters", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(robotAnimator);
		return values[name];
	}

	public void Dispose()
	{
		ContinueAfterDyingPopupModel.Instance = null;
		Singleton<TimeScaler>.Instance.Unpause();
		foreach (GameObject go in roots)
		{
			Object.DestroyImmediate(go);
		}
		Engine.RunFrames(2);
	}
}

[Collection("Game")]
public class MissionPlayTests
{
	/// <summary>The blank asset of a served bundle, as the proxies and the spawner load it.</summary>
	static GameObject BundlePrefab(int bundleId, string name)
	{
		GameObject prefab = null;
		AssetBundleManager.Instance.GetAssetBundle(bundleId, (err, ab, m) => prefab = (GameObject)ab.Load(name, typeof(GameObject)));
		return GameFixture.Wait(() => prefab);
	}

	// The job as the game runs it: MissionManager starts mission 1001 on the server stand-in, the minigame scene's
	// controller loads the environment, the character and its weapons from their bundles and starts the mission, an enemy
	// of the first wave fires at the player, the run collects sparks, and the mission ends: the results transition scene
	// sends /Mission/Finish with the stats, credited by colour, and the controller opens the results with the answer.
	[Fact]
	public void MissionStartsThroughItsSceneAndItsEnemiesFireAtThePlayer()
	{
		DM.DataModel dm = DataModelManager.Instance.DataModel;
		DM.Character hero = dm.CharacterDefinitionForId(UserProfileManager.Instance.UserProfile.CurrentCharacterDefinitionId());
		DM.WeaponRanged gun = dm.WeaponsRanged[hero.DefaultRangedId];
		DM.EnvironmentAssetDataModel city = dm.EnvironmentAssetDMs[0];
		// The bundles' prefabs: the environment system with its environments, the character, its gun, the enemies.
		BundlePrefab(dm.GetEnvironmentBundleId(city), city.EnvironmentName).AddComponent<ZenleVia.EnvironmentSystem>().environments = new List<ZenleVia.Environment> { WorldCameraTests.EnvironmentPrefab("City", 250), WorldCameraTests.EnvironmentPrefab("Desert", 350) };
		PlayRig.Character(BundlePrefab(dm.GetCharacterBundleId(hero), hero.Asset));
		BundlePrefab(dm.GetRangedWeaponBundleId(gun), gun.Asset).AddComponent<GunController>();
		foreach (DM.EnemyAsset asset in dm.EnemyAssets.Values)
		{
			PlayRig.EnemyPrefab(BundlePrefab(dm.GetEnemyAssetBundleId(asset), asset.Asset));
		}

		Fresh();
		MissionManager missions = Singleton<MissionManager>.Instance;
		missions.InitMission(1001);
		SceneTransitionManager.PushToScene(SceneRegistry.Scene.Minigame);
		using (PlayRig rig = new PlayRig(true))
		{
			// The scene's root: its controller and the objects it holds.
			rig.Moves(WeaponChoice.RangedCMS);
			MinigameSceneController scene = Root<MinigameSceneController>("Minigame", go => go.AddComponent<AudioSource>());
			GameObject root = scene.gameObject;
			scene.pathManager = Child(root, "Path").AddComponent<PathManager>();
			scene.pathManager.nearHorizon = 50;
			scene.environmentProxy = Child(scene.pathManager.gameObject, "Environment").AddComponent<PrefabProxy>();
			scene.characterProxy = Child(rig.player.gameObject, "Character").AddComponent<PrefabProxy>();
			scene.playerController = rig.player;
			scene.meleeWeaponProxy = Child(root, "Melee").AddComponent<InstanceProxy>();
			scene.rangedWeaponProxy = Child(root, "Ranged").AddComponent<InstanceProxy>();
			scene.enemySpawner = rig.spawner;
			scene.cameraManager = rig.cameras;
			scene.minigameManager = rig.game;
			scene.hudController = rig.hud;
			scene.debugLoadSettings = root.AddComponent<DebugLoader>();
			scene.InGameMenus = root.AddComponent<MinigamePauseMenuController>();
			scene.InGameMenus.backButton = root.AddComponent<BackButton>();

			Assert.True(Engine.RunUntil(() => missions.inProgress, 20f));
			Assert.Equal(2, scene.pathManager.environmentSystem.GetComponentsInChildren<ZenleVia.Environment>().Length);
			Assert.Equal(250f, scene.pathManager.farHorizon);
			float hp = rig.player.GetCurrentHP();
			Assert.Equal(rig.player.maxHP, hp);
			Assert.True(Engine.RunUntil(() => rig.player.GetCurrentHP() < hp, 10f));
			// The first wave's drones hit for their DpRanged each, maybe both in one frame.
			Assert.Equal(0f, (hp - rig.player.GetCurrentHP()) % (float)dm.Enemies[1].DpRanged);

			// An enemy's drops, one of each colour, picked up by the player.
			DropData drops = new DropData();
			drops.SetDropCount(CollectibleType.SparkBlue, 2);
			drops.SetDropCount(CollectibleType.SparkGreen, 1);
			drops.SetDropCount(CollectibleType.SparkRed, 1);
			rig.sparks.GenerateCollectiblesFromData(drops, new Vector3(0, 0, 30));
			PlayerCollectiblesHandler handler = rig.player.GetComponent<PlayerCollectiblesHandler>();
			foreach (Collectible spark in rig.sparks.GetComponentsInChildren<Collectible>())
			{
				handler.Collect(spark);
			}
			Assert.Equal(0, rig.sparks.NumLiveInstances());

			missions.EndMission();
			MissionResultsTransitionSceneController results = Root<MissionResultsTransitionSceneController>("MissionResultsTransition", go => go.AddComponent<UICamera>());
			Assert.True(rig.player.GetComponent<PlayerStateMachine>().InState(PlayerActionState.MissionEnd));
			Assert.Equal(CameraMode.VictoryFollow, rig.cameras.mode);
			try
			{
				Assert.True(Engine.RunUntil(() => SceneTransitionManager.GetCurrentScene() == SceneRegistry.Scene.MissionResults, 20f));
				ResultsRoot shown = Root<ResultsRoot>("MissionResults");
				// Blue 2 x 1 + green 1 x 5 + red 1 x 10.
				Assert.Equal(17, shown.Model.serverResponse.SoftCurrencyGained);
				Assert.True(shown.Model.missionSuccessful);
				Destroy(shown);
			}
			finally
			{
				Destroy(results);
			}
		}
	}

	// The results scene's root, showing the model the minigame scene gave it.
	class ResultsRoot : SceneController<MissionCompleteSceneModel>
	{
		public MissionCompleteSceneModel Model { get { return model; } }
	}

	[Theory]
	[InlineData(-0.6f, -0.5f, PlayerActionState.SlideLeft)]
	[InlineData(1f, 1f, PlayerActionState.SlideRight)]
	[InlineData(0.1f, 0f, PlayerActionState.None)]
	public void SteeringLeansAndSlidesByTheTiltBeyondTheDeadZone(float tilt, float lean, PlayerActionState slide)
	{
		using (PlayRig rig = new PlayRig())
		{
			rig.player.SetHorizontalSpeed(tilt);
			Assert.Equal(lean, (float)rig.Parameter("direction"), 3);
			Assert.Equal(slide == PlayerActionState.SlideLeft, rig.states.InState(PlayerActionState.SlideLeft));
			Assert.Equal(slide == PlayerActionState.SlideRight, rig.states.InState(PlayerActionState.SlideRight));
		}
	}

	// The transform button's rules: no form change while transforming, car form blocked for 0.7 s after leaving it, the
	// car camera in car form, no jump in car form.
	[Fact]
	public void FormsSwitchWithTheirCameraAndTheCarIsBlockedJustAfterLeavingIt()
	{
		using (PlayRig rig = new PlayRig())
		{
			Assert.True(rig.states.AttemptXform(PlayerActionState.RobotForm));
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			Assert.False(rig.states.InState(PlayerActionState.CarForm));
			Assert.True(rig.states.InState(PlayerActionState.Transforming));
			Assert.False(rig.states.AttemptXform(PlayerActionState.CarForm));
			Assert.True(Engine.RunUntil(() => !rig.states.InState(PlayerActionState.Transforming), 2f));
			Assert.False(rig.states.AttemptXform(PlayerActionState.CarForm));
			bool car = false;
			Engine.RunUntil(() => car = car || rig.states.AttemptXform(PlayerActionState.CarForm), 2f);
			Assert.True(car);
			Assert.InRange(watch.Elapsed.TotalSeconds, 0.6, 1.5);
			Assert.True(rig.states.InState(PlayerActionState.CarForm));
			Assert.Equal(CameraMode.CarFollow, rig.cameras.mode);
			Assert.False(rig.states.AttemptSetState(PlayerActionState.Jumping));
		}
	}

	// Damage lands unless dashing; a lethal hit pauses the game for the revive popup; reviving refills HP and unpauses;
	// cancelling kills the player and ends the mission.
	[Fact]
	public void DamageDeathAndReviveFollowThePopup()
	{
		using (PlayRig rig = new PlayRig())
		{
			float max = rig.player.maxHP;
			rig.player.TakeDamage(new AttackInfo { damageAmount = 10f }, rig.player.gameObject);
			Assert.Equal(max - 10f, rig.player.GetCurrentHP());
			rig.states.AttemptSetState(PlayerActionState.Dashing);
			rig.player.TakeDamage(new AttackInfo { damageAmount = 10f }, rig.player.gameObject);
			Assert.Equal(max - 10f, rig.player.GetCurrentHP());
			rig.states.AttemptEndState(PlayerActionState.Dashing);

			rig.player.TakeDamage(new AttackInfo { damageAmount = max }, rig.player.gameObject);
			ContinueAfterDyingPopupModel popup = ContinueAfterDyingPopupModel.Instance;
			Assert.NotNull(popup);
			Assert.True(Singleton<TimeScaler>.Instance.Paused());
			popup.resumeAction();
			Assert.Equal(max, rig.player.GetCurrentHP());
			Assert.False(Singleton<TimeScaler>.Instance.Paused());

			MissionManager missions = Singleton<MissionManager>.Instance;
			missions.minigameMgr = rig.game;
			missions.StartMission(r => { });
			Singleton<EventObserver>.Instance.PlayerDied(popup.damage, popup.sourceObject, popup.collision);
			popup.cancelAction();
			Assert.True(rig.states.InState(PlayerActionState.Dead));
			Assert.False(missions.inProgress);
			Assert.Equal(CameraMode.DyingFollow, rig.cameras.mode);
			Assert.True(rig.stats.GetMissionStats().PlayerDied);
		}
	}

	// A killed enemy counts for the objective and the score, drops its sparks after its death delay and goes back to
	// the spawner's pool.
	[Fact]
	public void EnemiesDieWithTheirDropsAndCountForTheObjective()
	{
		using (PlayRig rig = new PlayRig())
		{
			rig.game.Init(new DM.Objective { Type = TP.ObjectiveType.TotalKills, Count = 1, Description = "Defeat 1" });
			rig.hud.SetupUIForObjectiveType(rig.stats.currentObjective);
			Enemy enemy = rig.SpawnEnemy(1, 1, 0, 2);
			Assert.True(enemy.isLive);
			enemy.TakeDamage(new AttackInfo { damageAmount = 10f, damageType = DamageSourceType.Melee }, rig.player.gameObject);
			Assert.True(enemy.isLive);
			// Not tracking yet: the kill is not counted.
			enemy.TakeDamage(new AttackInfo { damageAmount = 100f }, rig.player.gameObject);
			Assert.False(enemy.isLive);
			Assert.False(rig.stats.IsObjectiveComplete);
			Assert.True(Engine.RunUntil(() => !enemy.gameObject.activeSelf, 3f));
			Assert.Equal(3, rig.sparks.NumLiveInstances());

			rig.stats.tracking = true;
			Enemy second = rig.SpawnEnemy(1, 0, 0, 0);
			Assert.Same(enemy, second);
			second.TakeDamage(new AttackInfo { damageAmount = 100f }, rig.player.gameObject);
			Assert.True(rig.stats.IsObjectiveComplete);
			Assert.Equal("Complete!", rig.objectives.objectiveText.text);
			// EnemyLevelScorePoints of the served enemy 1, twice.
			Assert.Equal(200, rig.stats.levelScore);
			TP.Mission.PlayerMissionStats stats = rig.stats.GetMissionStats();
			Assert.Equal(new List<int> { 1, 1 }, stats.EnemiesKilled);
			Assert.True(stats.ObjectiveComplete);
		}
	}

	// A pooled instant-hit shot that takes its damage from its prefab deals it each time it is fired.
	[Fact]
	public void APooledInstantHitShotDealsItsDamageEachTimeItIsFired()
	{
		using (PlayRig rig = new PlayRig())
		{
			GameObject shot = PlayRig.Prefab("HeavyShot");
			shot.AddComponent<Rigidbody>();
			Projectile prefab = shot.AddComponent<Projectile>();
			prefab.damage = new AttackInfo { damageAmount = 5f };
			prefab.instantHitChance = 1;
			prefab.speedRelativeToShooter = false;
			float hp = rig.player.GetCurrentHP();
			for (int i = 0; i < 2; i++)
			{
				Projectile fired = ProjectileGenerator.Instance.GetProjectile(shot).GetComponent<Projectile>();
				fired.Fire(rig.spawner.transform, rig.player, false);
				fired.Release();
			}
			Assert.Equal(hp - 10f, rig.player.GetCurrentHP());
		}
	}

	// Combo: 1 + min(kills, streak) * (max - 1) / streak, falling by one kill per quiet degradeTime.
	[Fact]
	public void ComboRisesWithKillsAndDecaysWhenQuiet()
	{
		GameObject go = new GameObject("Combo");
		ComboController combo = go.AddComponent<ComboController>();
		combo.maxCombo = 5;
		combo.maxKillStreak = 10;
		combo.degradeTime = 0.3f;
		Engine.RunFrames(1);
		combo.IncreaseKillCount(6);
		Assert.Equal(3, combo.currCombo);
		Assert.True(combo.crossedComboThreshhold);
		combo.IncreaseKillCount(20);
		Assert.Equal(5, combo.currCombo);
		Assert.True(Engine.RunUntil(() => combo.currKillCount < 26, 2f));
		combo.ResetComboCount();
		Assert.Equal(1, combo.currCombo);
		// The multiplier follows the kills down: 6 give 3, then 4 give 1 + 4 * 4 / 10 = 2.
		combo.IncreaseKillCount(6);
		Assert.True(Engine.RunUntil(() => combo.currCombo == 2, 2f));
		Object.DestroyImmediate(go);
	}

	// Time scale: the smallest active item wins, timed items expire, pause overrides all and unpause restores.
	[Fact]
	public void TimeScaleTakesTheSmallestItemAndPauseOverridesIt()
	{
		TimeScaler scaler = Singleton<TimeScaler>.Instance;
		try
		{
			scaler.AddTimeScale("slow", 0.5f, 60f);
			scaler.AddTimeScale("melee", 0.3f, 0.2f);
			Engine.RunFrames(2);
			Assert.Equal(0.3f, Time.timeScale);
			Assert.True(Engine.RunUntil(() => Time.timeScale == 0.5f, 3f));
			scaler.Pause();
			Engine.RunFrames(2);
			Assert.Equal(scaler.pauseScale, Time.timeScale);
			scaler.TogglePause();
			Engine.RunFrames(2);
			Assert.False(scaler.Paused());
			Assert.Equal(0.5f, Time.timeScale);
		}
		finally
		{
			scaler.RemoveTimeScale("slow");
			scaler.Unpause();
			Engine.RunFrames(2);
		}
		Assert.Equal(1f, Time.timeScale);
	}

	// A collision event copied from another takes its form and layer along with its sequences.
	[Fact]
	public void ACollisionMoveEventCopiesItsFormAndLayer()
	{
		MoveEventCollision from = new GameObject("From").AddComponent<MoveEventCollision>();
		MoveEventCollision to = new GameObject("To").AddComponent<MoveEventCollision>();
		from.sourceMoveSequences = new List<string> { "Front_Robot" };
		to.sourceMoveSequences = new List<string>();
		from.nextMoveSequence = "Dodge";
		from.triggerForm = CharacterForm.Alt;
		from.layerName = "Obstacle";
		to.CopyFrom(from);
		Assert.Equal(new[] { "Front_Robot" }, to.sourceMoveSequences);
		Assert.Equal(("Dodge", CharacterForm.Alt, "Obstacle"), (to.nextMoveSequence, to.triggerForm, to.layerName));
		Object.DestroyImmediate(from.gameObject);
		Object.DestroyImmediate(to.gameObject);
	}

	// The job's waves: EnemySpawner loads the served waves of mission 1001 and, as the mission runs, brings each wave out
	// at its start (the earlier waves' SpawnTimes), its enemies one after another by their TimeDelays. Held until all
	// are killed (none is here), only the first wave comes out.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EnemyWavesComeOutOnTime(bool holdUntilKilled)
	{
		MissionManager missions = Singleton<MissionManager>.Instance;
		missions.InitMission(1001);
		Assert.True(Engine.RunUntil(() => missions.EnemyWavesReady() || missions.errorOnLoad, 20f));
		List<TP.Mission.EnemyWave> waves = null;
		missions.GetEnemyWaves(w => waves = w);
		GameObject path = new GameObject("Path");
		using (PlayRig rig = new PlayRig())
		{
			// The scene's path: a segment with a free spawn point per enemy.
			PathManager.instance = path.AddComponent<PathManager>();
			PathManager.instance.activeSegment = path.AddComponent<ZenleVia.Segment>();
			PathManager.instance.activeSegment.exit = path.AddComponent<ZenleVia.SegmentExit>();
			for (int i = 0; i < 10; i++)
			{
				GameObject point = new GameObject("SpawnPoint");
				point.transform.parent = path.transform;
				point.AddComponent<EnemySpawnPoint>().moveSequence = "Front_Robot";
			}
			rig.Moves(WeaponChoice.NoFire);
			// MinigameSceneController runs the spawner's Initialize: it loads the waves and their enemies' bundles.
			System.Collections.IEnumerator loading = rig.spawner.Initialize();
			Assert.True(Engine.RunUntil(() => !loading.MoveNext(), 20f));
			DM.DataModel dm = DataModelManager.Instance.DataModel;
			foreach (DM.EnemyAsset asset in dm.EnemyAssets.Values)
			{
				PlayRig.EnemyPrefab(BundlePrefab(dm.GetEnemyAssetBundleId(asset), asset.Asset));
			}

			missions.minigameMgr = rig.game;
			missions.StartMission(r => { });
			rig.spawner.waitSpawnNextGroup = holdUntilKilled;
			rig.spawner.started = true;
			float start = Time.time;
			Dictionary<Enemy, float> outAt = new Dictionary<Enemy, float>();
			Time.timeScale = 5f;
			try
			{
				Engine.RunUntil(() =>
				{
					foreach (Enemy enemy in rig.spawner.GetComponentsInChildren<Enemy>())
					{
						outAt.TryAdd(enemy, Time.time - start);
					}
					return Time.time - start > 17f;
				}, 20f);
			}
			finally
			{
				Time.timeScale = 1f;
				missions.inProgress = false;
				Object.DestroyImmediate(path);
			}
			// Wave k starts when the waves before it have had their SpawnTime; its enemies follow within their delays.
			List<float> times = new List<float>(outAt.Values);
			times.Sort();
			float waveStart = 0f;
			int first = 0;
			foreach (TP.Mission.EnemyWave wave in waves.Take(holdUntilKilled ? 1 : waves.Count))
			{
				float delays = 0f;
				wave.Enemies.ForEach(e => delays += e.TimeDelay);
				Assert.InRange(times[first], waveStart, waveStart + 0.2f);
				Assert.InRange(times[first + wave.Enemies.Count - 1], waveStart, waveStart + delays + 0.2f);
				first += wave.Enemies.Count;
				waveStart += (float)wave.SpawnTime;
			}
			Assert.Equal(first, times.Count);
		}
	}

	// Every state the code sets (SetHorizontalSpeed, the input buttons, dash, crash, death, mission end, forms,
	// InputController.exitCarFormAction's road rage and alt-to-melee; the enemy's forms, transforms and jumps) has its
	// entry in the machine's table, as PlayerController and Enemy initialise it.
	public static IEnumerable<object[]> StatesTheCodeSets()
	{
		object[] states =
		{
			PlayerActionState.SlideLeft, PlayerActionState.SlideRight, PlayerActionState.Jump, PlayerActionState.Dead, PlayerActionState.AttackRam,
			PlayerActionState.CarForm, PlayerActionState.RobotForm, PlayerActionState.CrashThru, PlayerActionState.Dash, PlayerActionState.AttackDash,
			PlayerActionState.RoadRage, PlayerActionState.AltToMelee, PlayerActionState.Transforming, PlayerActionState.DashDelay, PlayerActionState.MissionEnd,
			PlayerActionState.DashAtkShootDelay, PlayerActionState.DashShootDelay, PlayerActionState.Shooting, PlayerActionState.AltMelee, PlayerActionState.AltShooting,
			EnemyActionState.Jump, EnemyActionState.AltForm, EnemyActionState.RobotForm, EnemyActionState.Transforming,
			EnemyActionState.TransformingToRobot, EnemyActionState.TransformingToAlt,
		};
		return states.Distinct().Select(state => new[] { state });
	}

	[Theory]
	[MemberData(nameof(StatesTheCodeSets))]
	public void StateMachinesHaveAnEntryForEveryStateTheCodeSets(object state)
	{
		using (PlayRig rig = new PlayRig())
		{
			if (state is PlayerActionState)
			{
				rig.states.AttemptSetState((PlayerActionState)state);
				rig.states.AttemptEndState((PlayerActionState)state);
			}
			else
			{
				EnemyStateMachine enemy = rig.SpawnEnemy(1, 0, 0, 0).GetComponent<EnemyStateMachine>();
				enemy.AttemptSetState((EnemyActionState)state);
				enemy.AttemptEndState((EnemyActionState)state);
			}
		}
	}
}
