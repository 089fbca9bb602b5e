using UnityEngine;

public class Constants {
	
	/// <summary>
	/// Ticks elsewhere in this class are seconds per step: 0.02 is 50 steps a second, 0.004 is 250.
	/// </summary>
	public const float laneWidth = 10f;
	public const float maxAltitude = 20f; // There's no actual limit so this is just an acceptable max altitude
	
	// Player controlled default physics tick
	public const float defaultPhysicsTick = 0.02f;
	
	// Camera behavior default physics tick
	public const float defaultCameraTick = 0.004f;
	
	// Default value for a map's obstacle section length, for entities that spawn on map boundaries
	public const float obstacleLength = 30.0f;
	
	// Chance that a map's side spawner will flip its middle lane
	public const int obstacleFlipChance = 40;
	
	// The ID of the tutorial mission
	public const int tutMissionId = 9999;
	
	// Ranking ID to fire on network for 'rate after' tracking
	public const int rateAfterMissionId = 1010;
	
	// Max carrying capacity in the gearbox view
	public const int inventoryLimit = 50;
	
	// The ID for the Asc item, relevant when selecting from the storage bin
	public const int ascItemId = 0;
	
	/// <summary>
	/// Layer indices are looked up by name once, when the class is first used. Renaming a layer in
	/// the project settings changes the result without any compile error.
	/// </summary>
	public class Layers {
		/// <summary>
		/// NameToLayer returns -1 for a name that is not defined.
		/// </summary>
		public static readonly int Ground = LayerMask.NameToLayer("Ground");
		public static readonly int Obstacle = LayerMask.NameToLayer("Obstacle");	
		public static readonly int ObstacleAmbient = LayerMask.NameToLayer("ObstacleAmbient"); // Non-blocking ambient debris, makeshift for client side demos
		public static readonly int ObstacleTumble = LayerMask.NameToLayer("ObstacleTumble"); // Tumbleable obstacle, hit by roll attack (map debris)
		public static readonly int Wall = LayerMask.NameToLayer("Wall");	
		public static readonly int Player = LayerMask.NameToLayer("Player");
		public static readonly int PlayerProjectile = LayerMask.NameToLayer("PlayerProjectile");
		public static readonly int Enemy = LayerMask.NameToLayer("Enemy");
		public static readonly int EnemyProjectile = LayerMask.NameToLayer("EnemyProjectile");
		public static readonly int EnemyTumble = LayerMask.NameToLayer("EnemyTumble"); // Tumbleable enemy, hit by roll attack
		public static readonly int EnemyDebris = LayerMask.NameToLayer("EnemyDebris"); // Boss map debris layer
		public static readonly int EnemyNoWalls = LayerMask.NameToLayer("EnemyNoWalls");
		public static readonly int Collectible = LayerMask.NameToLayer("Collectible");
		public static readonly int _3DHud = LayerMask.NameToLayer("3DHud"); // Separate layer for stationary HUD meshes
		public static readonly int HUD = LayerMask.NameToLayer("HUD"); // The 2D HUD Layer
	}
	
	/// <summary>
	/// Single-bit masks for physics queries, e.g. layer 8 gives 1 &lt;&lt; 8 = 256. For a layer of
	/// -1 the shift count is masked to 31, so the mask is the sign bit, not zero.
	/// </summary>
	public class LayerMasks {
		public static readonly int Ground = 1 << Constants.Layers.Ground;
		public static readonly int Obstacle = 1 << Constants.Layers.Obstacle;
		public static readonly int ObstacleAmbient = 1 << Constants.Layers.ObstacleAmbient; // Non-blocking ambient debris, makeshift for client side demos
		public static readonly int ObstacleTumble = 1 << Constants.Layers.ObstacleTumble; // Tumbleable obstacle, hit by roll attack (map debris)
		public static readonly int Wall = 1 << Constants.Layers.Wall;
		public static readonly int Player = 1 << Constants.Layers.Player;
		public static readonly int PlayerProjectile = 1 << Constants.Layers.PlayerProjectile;
		public static readonly int Enemy = 1 << Constants.Layers.Enemy;
		public static readonly int EnemyProjectile = 1 << Constants.Layers.EnemyProjectile;
		public static readonly int EnemyTumble = 1 << Constants.Layers.EnemyTumble; // Tumbleable enemy, hit by roll attack
		public static readonly int EnemyDebris = 1 << Constants.Layers.EnemyDebris; // Boss map debris layer
		public static readonly int EnemyNoWalls = 1 << Constants.Layers.EnemyNoWalls;
		public static readonly int Collectible = 1 << Constants.Layers.Collectible;
		public static readonly int _3DHud = 1 << Constants.Layers._3DHud; // Separate layer for stationary HUD meshes
		public static readonly int HUD = 1 << Constants.Layers.HUD; // The 2D HUD Layer
	}
	
	/// <summary>
	/// Rarity runs upward from Common = 1 to Legendary = 5.
	/// </summary>
	public class RarityValues {
		public static readonly int Common = 1;
		public static readonly int UnCommon = 2;
		public static readonly int Rare = 3;
		public static readonly int Epic = 4;
		public static readonly int Legendary = 5;
	}


	/// <summary>
	/// These strings are storage keys for saved values. Changing one makes already saved data
	/// unreadable under the new key.
	/// </summary>
	public class PlayerPrefKeys {
		public static readonly string CurrentCharacter = "CurrentCharacter";
		
		public static readonly string MissionComplete = "MissionComplete";
		public static readonly string LastMapVisited = "LastMapVisited";
		public static readonly string MissionSelectLastMapSeen = "MissionSelectLastMapSeen";
		
		public static readonly string MusicVolume = "MusicVolume";
		public static readonly string SfxVolume = "SfxVolume";
		
		public static readonly string LastGearSortUsed = "LastGearSortUsed";
		public static readonly string LastGearOrderUsed = "LastGearOrderUsed";
		public static readonly string ItemHelpCallout = "ItemHelpCallout";
		
		public static readonly string NewsVersion = "NewsVersion";
		public static readonly string PushNotification = "PushNotification";
		public static readonly string RateUsPopupShown = "RateUsPopupShown";
		
		public static readonly string ScheduledNotifications = "ScheduledNotificaonts";
		public static readonly string ViewedCinematic = "ViewedCinematic";
	}
}
