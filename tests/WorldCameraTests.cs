// World and camera (path segments and obstacles, environment changes, camera modes, move
// scripts driving an enemy).
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenleVia;
using DM = ThriftDataModel;
using Object = UnityEngine.Object;

[Collection("Game")]
public class WorldCameraTests
{
	/// <summary>
	/// An environment prefab of the bundle: one 100-unit segment whose design and obstacle hook (at 50) come in through
	/// NestedPrefab callbacks and whose spawn point (at 90) takes front entrances, one ground obstacle group, and its render
	/// settings.
	/// </summary>
	public static Environment EnvironmentPrefab(string name, float horizon)
	{
		GameObject env = PlayRig.Prefab(name);
		if (env.GetComponent<Environment>() != null)
		{
			return env.GetComponent<Environment>();
		}
		GameObject segment = PlayRig.Prefab(name + "Segment");
		segment.AddComponent<Segment>();
		PlayRig.Part(segment, name + "SpawnPoint", 90).AddComponent<EnemySpawnPoint>().moveSequence = "Front_Robot";
		GameObject design = PlayRig.Prefab(name + "Design");
		PlayRig.Part(design, name + "Start", 0).AddComponent<SegmentStart>();
		PlayRig.Part(design, name + "Exit", 100).AddComponent<SegmentExit>();
		GameObject hooks = PlayRig.Prefab(name + "Hooks");
		PlayRig.Part(hooks, name + "Hook", 50).AddComponent<ObstacleHook>().tags = new List<ObstacleTag> { ObstacleTag.GroundGroup };
		foreach (GameObject nested in new[] { design, hooks })
		{
			NestedPrefab holder = PlayRig.Part(segment, name + nested.name + "Holder", 0).AddComponent<NestedPrefab>();
			holder.prefab = nested.transform;
			holder.callbackTarget = segment;
			holder.callbackFunction = nested == design ? "SegmentDesignReady" : "ObstacleHooksReady";
		}
		GameObject group = PlayRig.Prefab(name + "Cars");
		group.AddComponent<ObstacleGroup>().tags = new List<ObstacleTag> { ObstacleTag.GroundGroup };

		Environment environment = env.AddComponent<Environment>();
		env.GetComponent<SegmentFactory>().weightedSegments = new List<WeightedObject> { new WeightedObject { gameObject = segment, weight = 1 } };
		env.GetComponent<ObstacleFactory>().obstaclePrefabs = new List<WeightedObject> { new WeightedObject { gameObject = group, weight = 1 } };
		EnvRenderSettings settings = env.GetComponent<EnvRenderSettings>();
		settings.pathHorizon = horizon;
		settings.cameraFarClipPlane = horizon * 2;
		settings.envAmbientLight = new Color(horizon / 1000f, 0, 0, 1);
		settings.interpolationTime = 0.1f;
		return environment;
	}

	static string SegmentName(Segment segment)
	{
		return segment.CacheKey().name;
	}

	// The job: the minigame scene's environment on the path, the mission's transitions, the player running: segments
	// are laid to the horizon with obstacle groups on their hooks, and at the transition's time the new environment's
	// settings apply and the next segment is the transition environment's.
	[Fact]
	public void PathIsLaidToTheHorizonAndTheEnvironmentChangesOnTime()
	{
		GameObject cam = new GameObject("GameCamera");
		Camera gameCam = cam.AddComponent<Camera>();
		GameObject pathGo = new GameObject("Path");
		PathManager path = pathGo.AddComponent<PathManager>();
		path.nearHorizon = 50;
		GameObject envGo = new GameObject("Environment");
		envGo.SetActive(false);
		envGo.transform.parent = pathGo.transform;
		EnvironmentSystem environments = envGo.AddComponent<EnvironmentSystem>();
		environments.environments = new List<Environment> { EnvironmentPrefab("City", 250), EnvironmentPrefab("Desert", 350) };
		environments.transitionEnvironmentPrefab = EnvironmentPrefab("Bridge", 300);
		envGo.SetActive(true);
		Engine.RunFrames(1);
		try
		{
			// MinigameSceneController's wiring, with the served mission's transitions and a switch at 0.3 s.
			path.environmentSystem = pathGo.GetComponentInChildren<EnvironmentSystem>();
			environments.path = path;
			environments.gameCam = gameCam;
			List<DM.EnvTransition> transitions = new List<DM.EnvTransition>(DataModelManager.Instance.DataModel.EnvironmentTransitionsForMission(DataModelManager.Instance.DataModel.Missions[1001]));
			transitions.Add(new DM.EnvTransition { Element = 1, StartTime = 0.3 });
			environments.SetEnvironmentTransitions(transitions);
			environments.LoadCurrentEnvironmentRenderSettings();
			Assert.Equal(250f, path.farHorizon);
			Assert.Equal(500f, gameCam.farClipPlane);

			path.Run(0);
			Segment first = path.activeSegment;
			Assert.Equal(100f, first.length);
			Segment second = first.exit.nextSegment;
			Segment third = second.exit.nextSegment;
			Assert.Null(third.exit.nextSegment);
			Assert.Equal(200f, third.transform.position.z);
			Assert.Equal("CitySegment", SegmentName(third));
			// The hooks of the added segments carry a group; the first segment's are left empty.
			Assert.Null(first.obstacleHooks[0].GetComponentInChildren<ObstacleGroup>());
			ObstacleGroup cars = third.obstacleHooks[0].GetComponentInChildren<ObstacleGroup>();
			Assert.NotNull(cars);
			Assert.Equal(250f, cars.transform.position.z);

			environments.startTiming = true;
			Assert.True(Engine.RunUntil(() => path.farHorizon == 350f, 3f));
			Assert.Equal(700f, gameCam.farClipPlane);
			Assert.True(Engine.RunUntil(() => RenderSettings.ambientLight.r == 0.35f, 2f));

			path.Run(150);
			Assert.Same(second, path.activeSegment);
			Assert.Equal(50f, second.distanceAlongSegment);
			Segment fourth = third.exit.nextSegment;
			Assert.Equal("BridgeSegment", SegmentName(fourth));
			path.Run(0);
			Assert.Equal("DesertSegment", SegmentName(fourth.exit.nextSegment));
		}
		finally
		{
			Object.DestroyImmediate(pathGo);
			Object.DestroyImmediate(cam);
		}
	}

	// The camera follows the player's mode; a boss highlight slows time, holds against other modes and hands back to
	// Follow when its target's time is up.
	[Fact]
	public void CameraModesSwitchAndTheHighlightHoldsUntilItsTargetIsDone()
	{
		using (PlayRig rig = new PlayRig())
		{
			Transform camera = rig.cameras.transform;
			Vector3 player = rig.player.transform.position;
			Assert.Equal(player + new Vector3(0, 5, -10), camera.position);
			rig.cameras.GetComponent<CameraCarForm>().targetOffset = new Vector3(0, 2, -20);
			rig.cameras.SetCameraMode(CameraMode.CarFollow);
			Assert.True(Engine.RunUntil(() => camera.position.z < player.z - 19f, 5f));

			CameraHighlight highlight = rig.cameras.GetComponent<CameraHighlight>();
			highlight.targetHoldTime = 0.3f;
			GameObject boss = new GameObject("Boss");
			boss.transform.position = new Vector3(0, 0, 60);
			try
			{
				rig.cameras.SetCameraMode(CameraMode.Highlight);
				rig.cameras.AddTarget(boss.transform);
				Assert.Equal(0.5f, Time.timeScale);
				rig.cameras.SetCameraMode(CameraMode.Follow);
				Assert.Equal(CameraMode.Highlight, rig.cameras.mode);
				Engine.RunFrames(3);
				Assert.True(camera.position.z > player.z - 19f);
				Assert.True(Engine.RunUntil(() => rig.cameras.mode == CameraMode.Follow, 5f));
				Assert.Equal(1f, Time.timeScale);
			}
			finally
			{
				Time.timeScale = 1f;
				Time.fixedDeltaTime = 0.02f;
				Object.DestroyImmediate(boss);
			}
		}
	}

	static MoveSequence Sequence(string name, float x, float minDuration, BoundryBehavior boundry, CharacterForm form = CharacterForm.NoChange)
	{
		MoveAction action = new MoveAction
		{
			form = form,
			minDuration = minDuration,
			maxDuration = minDuration * 2f,
			weapon = WeaponChoice.NoFire,
			xPosition = new TranslationAction { relativeTo = Relation.Absolute, value = x, tween = TweenMethod.Immediate },
			yPosition = new TranslationAction(),
			zPosition = new TranslationAction(),
			rotation = new RotationAction(),
		};
		return new MoveSequence { name = name, moveActions = new List<MoveAction> { action }, boundryBehavior = boundry };
	}

	// A move script: the entrance moves the enemy and hands on to the next sequence, which holds until a timer event
	// switches it to the escape; an action's form change transforms the enemy.
	[Fact]
	public void MoveSequencesDriveAnEnemyAndEventsSwitchThem()
	{
		using (PlayRig rig = new PlayRig())
		{
			Enemy enemy = rig.SpawnEnemy(2, 0, 0, 0);
			GameObject events = new GameObject("MoveEvents");
			events.transform.parent = enemy.transform;
			MoveEventTimer timer = events.AddComponent<MoveEventTimer>();
			timer.eventName = "Escape";
			timer.sourceMoveSequences = new List<string> { "Hold" };
			timer.nextMoveSequence = "Escape";
			timer.time = 0.3f;
			timer.enabled = false;
			enemy.moveEventsObject = events;
			enemy.characterForms = new List<CharacterFormInfo> { new CharacterFormInfo { form = CharacterForm.Robot, gameObject = new GameObject("RobotMesh") }, new CharacterFormInfo { form = CharacterForm.Alt, gameObject = new GameObject("AltMesh") } };
			enemy.AddMovementSequence(Sequence("Enter", 0.5f, 0.5f, BoundryBehavior.Next));
			enemy.AddMovementSequence(Sequence("Hold", -0.5f, 100f, BoundryBehavior.Stop));
			enemy.AddMovementSequence(Sequence("Escape", 1f, 100f, BoundryBehavior.Stop, CharacterForm.Alt));
			Mover mover = enemy.GetComponent<Mover>();
			enemy.RunMoveSequence(mover.moveSequences[0]);
			Assert.True(Engine.RunUntil(() => enemy.transform.position.x == 5f, 2f));
			Assert.Equal("Enter", mover.GetCurrentMoveSequenceName());
			Assert.True(Engine.RunUntil(() => mover.GetCurrentMoveSequenceName() == "Hold", 2f));
			Engine.RunFrames(2);
			Assert.Equal(-5f, enemy.transform.position.x);
			Assert.Equal(CharacterForm.NoChange, enemy.CurrentForm());

			Engine.RunFrames(5);
			Assert.Equal("Hold", mover.GetCurrentMoveSequenceName());
			enemy.EnableMoveEvent("Escape");
			Assert.True(Engine.RunUntil(() => mover.GetCurrentMoveSequenceName() == "Escape", 3f));
			Engine.RunFrames(2);
			Assert.Equal(10f, enemy.transform.position.x);
			Assert.Equal(CharacterForm.Alt, enemy.CurrentForm());
			Object.DestroyImmediate(enemy.characterForms[0].gameObject);
			Object.DestroyImmediate(enemy.characterForms[1].gameObject);
		}
	}
}
