// Stand-in for the Unity engine (UnityEngine): physics data holders. No physics runs: queries hit nothing, bodies keep what is set.
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask)
		{
			return new RaycastHit[0];
		}
	}

	// The layers of the game's project settings: Unity's built-in ones, then the game's own from 8 in the order Constants.Layers names them.
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Ground", "Obstacle", "ObstacleAmbient", "ObstacleTumble", "Wall", "Player", "PlayerProjectile", "Enemy",
			"EnemyProjectile", "EnemyTumble", "EnemyDebris", "EnemyNoWalls", "Collectible", "3DHud", "HUD" };

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Length ? names[layer] : "";
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		/// <summary>
		/// Always the collider's transform, unlike Unity, which gives the transform of the attached
		/// Rigidbody when the hit collider has one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	// What OnCollisionEnter/Exit receive; a test fills it in.
	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		public bool useGravity = true;
		public bool isKinematic;

		public Quaternion rotation
		{
			// Reads and writes the Transform directly, whereas Unity reads the physics body's own
			// rotation.
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		// A change of velocity or an impulse (on a mass of 1) changes the velocity; nothing integrates it.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.VelocityChange || mode == ForceMode.Impulse)
			{
				velocity += force;
			}
		}

		/// <summary>
		/// Torque is ignored in this stub, in both overloads, where Unity would change
		/// angularVelocity.
		/// </summary>
		public void AddTorque(Vector3 torque)
		{
		}

		public void AddTorque(float x, float y, float z)
		{
		}

		/// <summary>
		/// Does nothing, unlike Unity, which pushes the body away from explosionPosition.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
		}

		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
	}
}
