/*
 * Pooled pickup that returns itself to the CollectibleGenerator cache either after firing its
 * collection effect or once the player has passed it by 15 units along z. Initialize must run
 * before Update, which reads the player transform.
 */
using UnityEngine;

public class Collectible : MonoBehaviour, ICacheable {

    public int value = 1;

    public CollectibleType type;

    public GameObject collectEffectPrefab;

    GameObject prefab;
    Transform player;

    /// <summary>
    /// Negative, so removal happens once the collectible sits 15 or more units behind the player on
    /// z.
    /// </summary>
    float disappearDistance = -15f;

    #region ICacheable implementation
    public GameObject CacheKey()
    {
        // The prefab serves as the cache key, so the instance goes back to its own prefab's pool.
        return prefab;
    }
    #endregion

    public void Initialize(GameObject prefabIn, Transform playerTransform)
    {
        prefab = prefabIn;
        player = playerTransform;
    }

    public void Remove()
    {
        CollectibleGenerator.instance.ReleaseCollectible(this);
    }

    void Update()
    {
        float playerDistance = transform.position.z - player.position.z;
        if (playerDistance <= disappearDistance)
        {
            Remove();
        }
    }

    public void FireCollectionEffect()
    {
        if (collectEffectPrefab != null)
        {
            // Takes the effect from the ParticleFactory and places it 5 units further along z than
            // the collectible.
            GameObject effect = Singleton<ParticleFactory>.Instance.GetParticleSystem(collectEffectPrefab);
            // position it on the collectible
            effect.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5.0f);
        }
        
        Remove();
    }
}
