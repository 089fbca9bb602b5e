/*
 * Exercises MissionManager's start, end and finish against the game fixture's server. These tests
 * share process-wide singletons with the rest of the "Game" collection, so each one begins with
 * Settle. Start tops up energon with a debug currency grant when the count is under 2, initialises
 * the mission, and runs the engine until the waves are ready or loading has failed. The finish
 * test builds a bare play scene with Play, feeds its stat tracker kills and sparks, and ends the
 * mission. It then compares the returned rewards with the profile before and after, and clears the
 * statics that Play set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ThriftProtocol;
using ThriftProtocol.Mission;
using UnityEngine;
using Xunit;
using static SceneTestHelpers;

// Mission start (/Mission/Start: waves and times), end, finish (/Mission/Finish with the stats) and results.
[Collection("Game")]
public class MissionTests
{
	const int MissionId = 1001;

	/// <summary>
	/// Neither wait proves success: the second wait also returns true on a load error, so callers
	/// check errorOnLoad themselves. The top-up callback ignores err, so a failed grant still ends
	/// the first wait.
	/// </summary>
	static void Start(int missionId)
	{
		if (UserProfileManager.Instance.UserProfile.GetCurrencyCount("energon") < 2)
		{
			bool given = false;
			ThriftProtocol.Debug.ChangeCurrencyRequest request = new ThriftProtocol.Debug.ChangeCurrencyRequest();
			request.CurrencyName = "energon";
			request.Amount = 5;
			SessionManager.Instance.DebugGiveCurrency(request, (err, response) => given = true);
			Assert.True(Engine.RunUntil(() => given, 20f));
		}
		MissionManager.Instance.InitMission(missionId);
		Assert.True(Engine.RunUntil(() => MissionManager.Instance.EnemyWavesReady() || MissionManager.Instance.errorOnLoad, 20f));
	}

	[Fact]
	public void StartReturnsTheWavesAndSetsTheMissionTimes()
	{
		// Start tops up inside itself, which would make the count read above wrong. When a top-up
		// is due, a first start absorbs it, and the count is read again before the measured start.
		Settle();
		ThriftDataModel.DataModel dm = DataModelManager.Instance.DataModel;
		int energon = UserProfileManager.Instance.UserProfile.GetCurrencyCount("energon");
		if (energon < 2)
		{
			Start(MissionId);
			energon = UserProfileManager.Instance.UserProfile.GetCurrencyCount("energon");
		}
		Start(MissionId);
		MissionManager manager = MissionManager.Instance;
		Assert.False(manager.errorOnLoad);
		Assert.Equal(MissionId, manager.missionId);
		Assert.Same(dm.Missions[MissionId], manager.missionDef);
		// The start has already taken its cost: with 5 energon and a requirement of 2, 3 must
		// remain.
		Assert.Equal(energon - dm.Missions[MissionId].EnergonReq, UserProfileManager.Instance.UserProfile.GetCurrencyCount("energon"));

		List<ThriftProtocol.Mission.EnemyWave> waves = null;
		// Waves are ready after Start, so the callback is expected to run before GetEnemyWaves
		// returns; otherwise waves would still be null on the next line.
		manager.GetEnemyWaves(w => waves = w);
		Assert.Equal(dm.WaveSets[dm.Missions[MissionId].WaveSetId].Select(w => (double)w.SpawnTime), waves.Select(w => (double)w.SpawnTime));
		// Worked through: a total wave spawn time of 40 and last-wave enemy delays of 1 and 2 give
		// a last spawn of 43, and a BufferTime of 10 makes the mission time 53.
		float last = dm.TotalWaveSpawnTimeForMission(manager.missionDef) + waves.Last().Enemies.Sum(e => e.TimeDelay);
		Assert.Equal(last, manager.lastEnemySpawnTime);
		Assert.Equal(last + manager.missionDef.BufferTime, manager.totalMissionTime);
	}

	// A start the server refuses (no energon) leaves no waves: a caller asking for them gets none at once.
	[Fact]
	public void ARefusedStartAnswersTheWavesWithNone()
	{
		Settle();
		ClientInventory inventory = SessionManager.Inventory;
		bool given = false;
		ThriftProtocol.Debug.ChangeCurrencyRequest request = new ThriftProtocol.Debug.ChangeCurrencyRequest();
		request.CurrencyName = "energon";
		// Giving minus the current count brings energon to 0, so the server refuses the start.
		request.Amount = -UserProfileManager.Instance.UserProfile.GetCurrencyCount("energon");
		SessionManager.Instance.DebugGiveCurrency(request, (err, response) => given = true);
		Assert.True(Engine.RunUntil(() => given, 20f));
		MissionManager.Instance.InitMission(MissionId);
		// InitMission isn't awaited here; ServerTest.ShowPopup returns the refusal's popup, and by
		// then errorOnLoad is expected to be set.
		StandardPopupController popup = ServerTest.ShowPopup();
		Assert.True(MissionManager.Instance.errorOnLoad);

		List<ThriftProtocol.Mission.EnemyWave> waves = null;
		MissionManager.Instance.GetEnemyWaves(w => waves = w);
		Assert.True(Engine.RunUntil(() => waves != null, 2f), "no answer");
		Assert.Empty(waves);
		ServerTest.Press(popup);
		// Pressing the popup's button is expected to replace the client inventory, which is
		// compared by reference with the one captured when the test began.
		Assert.True(Engine.RunUntil(() => SessionManager.Inventory != inventory, 20f));
		ServerTest.AssertUsable();
	}

	// The play scene's objects the end of a mission reads: the stat tracker with its HUD, the state
	// machine of an inert player, input and camera.
	class Play
	{
		public GameObject root = new GameObject("Minigame");
		public MiniGameManager game;
		public PlayerStatTracker stats;

		public Play(int objectiveId)
		{
			// Deactivated before any component is added, so Unity doesn't wake the components put
			// on the root itself while their fields are still unset. Nothing here activates it
			// again.
			root.SetActive(false);
			game = root.AddComponent<MiniGameManager>();
			stats = new GameObject("Stats").AddComponent<PlayerStatTracker>();
			stats.transform.parent = root.transform;
			UIObjectiveManager objectives = Child(root, "Objectives").AddComponent<UIObjectiveManager>();
			objectives.star = Child(root, "Star").AddComponent<UISprite>();
			objectives.star.gameObject.AddComponent<TweenScale>();
			objectives.objectiveText = Child(root, "Text").AddComponent<UILabel>();
			objectives.objectiveProgress = Child(root, "Progress").AddComponent<UILabel>();
			objectives.objectiveProgress.gameObject.AddComponent<TweenScale>();
			objectives.objectiveTotal = Child(root, "Total").AddComponent<UILabel>();
			objectives.objectiveSlashText = Child(root, "Slash").AddComponent<UILabel>();
			stats.hudController = root.AddComponent<UIController>();
			stats.hudController.objectiveManager = objectives;
			stats.audioController = root.AddComponent<PlayerStateAudioController>();
			game.playerStats = stats;
			GameObject player = Child(root, "Player");
			PlayerController.instance = player.AddComponent<PlayerController>();
			game.playerSM = player.AddComponent<PlayerStateMachine>();
			// Done by hand here; the finish test later asks this machine whether it is in
			// MissionEnd.
			game.playerSM.InitStateDefs();
			InputController.instance = root.AddComponent<InputController>();
			CameraManager.instance = root.AddComponent<CameraManager>();
			CameraManager.instance.mode = CameraMode.VictoryFollow;
			EnemySpawner.instance = root.AddComponent<EnemySpawner>();
			stats.LoadObjectiveData(DataModelManager.Instance.DataModel.Objectives[objectiveId]);
			stats.tracking = true;
			MissionManager.Instance.minigameMgr = game;
		}

		public void Kill(int enemyId, DamageSourceType type)
		{
			Enemy enemy = Child(root, "Enemy").AddComponent<Enemy>();
			// enemyId is not public, so it is set through reflection; renaming that field breaks
			// this line only at run time.
			typeof(Enemy).GetField("enemyId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(enemy, enemyId);
			stats.EnemyKilled(enemy, new AttackInfo { damageType = type }, null, null);
		}

		public void Spark(CollectibleType type)
		{
			Collectible spark = Child(root, "Spark").AddComponent<Collectible>();
			spark.type = type;
			stats.SparkCollected(spark);
		}
	}

	[Fact]
	public void FinishSendsTheStatsAndTheResultsCarryTheRewards()
	{
		Settle();
		ServerStandIn.Server server = GameFixture.Server;
		Start(MissionId);
		// Values are copied into locals now, because the checks compare them with the profile read
		// again after the finish.
		UserProfile before = UserProfileManager.Instance.UserProfile;
		int stars = before.StarsEarnedForMission(MissionId);
		ThriftProtocol.Character character = before.CurrentCharacter;
		int xp = character.Xp, level = character.Level;
		int credits = before.GetCurrencyCount("credits");

		Play play = new Play(before.CurrentObjectiveForMission(MissionManager.Instance.missionDef));
		MissionFinishResponse result = null;
		MissionManager.Instance.StartMission(r => result = r);
		// Five melee kills of enemy 1 and twenty sparks, the first 2 red and the other 18 blue;
		// the currency check below expects 2 * 10 + 18 * 1 = 38 from them.
		for (int i = 0; i < 5; i++)
		{
			play.Kill(1, DamageSourceType.Melee);
		}
		for (int i = 0; i < 20; i++)
		{
			play.Spark(i < 2 ? CollectibleType.SparkRed : CollectibleType.SparkBlue);
		}
		// Counted before ending, because the server's request log may already hold finishes from
		// earlier tests.
		int finishes = server.Requests.Count(r => r == "/Mission/Finish");
		// The second call is expected to add no finish request: the count check below allows only
		// one more.
		MissionManager.Instance.EndMission();
		MissionManager.Instance.EndMission();
		Assert.True(play.game.playerSM.InState(PlayerActionState.MissionEnd));
		Assert.Equal(SceneRegistry.Scene.MissionResultsTransition, SceneTransitionManager.GetCurrentScene());

		// The results transition scene sends the finish request.
		MissionResultsTransitionSceneController transition = Root<MissionResultsTransitionSceneController>("MissionResultsTransition");
		// Wait returns once the StartMission callback has stored the finish response.
		GameFixture.Wait(() => result);
		Assert.Equal(finishes + 1, server.Requests.Count(r => r == "/Mission/Finish"));
		Assert.True(result.MissionSuccess);
		Assert.Equal(2 * 10 + 18 * 1, result.SoftCurrencyGained);
		Assert.Equal(50, result.XpGained);
		UserProfile after = UserProfileManager.Instance.UserProfile;
		ThriftProtocol.Character now = after.CharacterForId(character.InstanceId);
		Assert.Equal(xp + 50, now.Xp);
		// LevelUp must be true exactly when the level for the new XP exceeds the old one, for
		// example a move from level 3 to 4.
		int expected = DataModelManager.Instance.DataModel.GetLevelForXp(xp + 50);
		Assert.Equal(expected, now.Level);
		Assert.Equal(expected > level, result.LevelUp);
		Assert.Equal(MissionId, PlayerPrefs.GetInt(Constants.PlayerPrefKeys.MissionComplete));
		// Only rewards with item id 103 add to the credits count: with 100 credits, 38 gained and
		// an objective reward of item 103 worth 25, the check expects 163.
		int objectiveReward = result.ObjectiveReward != null && result.ObjectiveReward.ItemId == 103 ? result.ObjectiveReward.Amount : 0;
		int mapReward = result.MapReward != null && result.MapReward.ItemId == 103 ? result.MapReward.Amount : 0;
		Assert.Equal(credits + result.SoftCurrencyGained + objectiveReward + mapReward, after.GetCurrencyCount("credits"));
		Assert.Equal(stars + 1, after.StarsEarnedForMission(MissionId));
		Assert.NotNull(result.ObjectiveReward);
		// The next mission is unlocked once this one has a star.
		Assert.True(after.MissionProgress.ContainsKey(1002));
		Settle();
		Destroy(transition, play.root.transform);
		// Cleared so that later tests don't reach the destroyed play scene through these statics.
		PlayerController.instance = null;
		InputController.instance = null;
		CameraManager.instance = null;
		EnemySpawner.instance = null;
	}
}
