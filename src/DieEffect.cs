using UnityEngine;

/// <summary>
/// Object death effect - spawns point effect prefab when death is triggered.
/// </summary>
public class DieEffect : MonoBehaviour 
{
	// The effect 
	public Transform prefab;
	
	public void Fire(Vector3 position)
	{
		// The instance comes from the particle factory rather than Instantiate, and only its
		// position is set here.
		GameObject instance = Singleton<ParticleFactory>.Instance.GetParticleSystem(prefab.gameObject);
		instance.transform.position = position;
	}
}
