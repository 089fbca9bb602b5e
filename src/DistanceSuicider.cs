/*
 * Destroys its GameObject once it sits 15 or more units behind target along z, turning off
 * particle emission on its children first.
 */
using UnityEngine;

public class DistanceSuicider : MonoBehaviour {
    public Transform target;

    float distance = -15f;
    /// <summary>
    /// Set on the first trigger so the teardown runs only once while Destroy is still pending.
    /// </summary>
    bool disabled = false;

    void Update()
    {
        float playerDistance = transform.position.z - target.position.z;
        if (playerDistance <= distance && !disabled)
        {
            disabled = true;
            ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
            {
                system.enableEmission = false;
            }
            
            Destroy(gameObject);
        }
    }
}
