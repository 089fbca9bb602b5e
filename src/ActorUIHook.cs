using UnityEngine;

/// <summary>
/// Handles initialization of a unit's health bar (ActorUI3D) and attaches it to the unit's host hierarchy.
/// 
/// This should be a child of a character node.
/// </summary>
public class ActorUIHook : MonoBehaviour 
{
    public Transform actorUIPrefab;
    public Actor owner;

    private ActorUI3D actorUI;

    /// <summary>
    /// Function called by Unity on initialization.
    /// </summary>
    void Start() 
    {
        // Searches up the hierarchy, so this hook may sit deep under the actor.
        owner = Utilities.GetComponentInParents<Actor>(transform);

        if (!owner)
        {
            Debug.LogError("No owner actor found!");
            return;
        }

        if (!actorUIPrefab)
        {
            Debug.LogWarning("No actor ui available unable to initialize!");
            return;
        }

        Transform bar = Instantiate(actorUIPrefab) as Transform;
        actorUI = bar.GetComponent<ActorUI3D>();

        if (actorUI)
        {
            // Parented to the hook so the bar follows the unit's movement.
            bar.parent = transform;
			
            actorUI.Initialize(owner);
        }
        else
        {
            Debug.LogError("ActorUI prefab has no ActorUI3D component!");
        }

        // Runs even when the prefab lacked ActorUI3D, leaving an unused bar instance in the scene.
        bar.position = transform.position;
    }
}
