using UnityEngine;

// This is a breakable pipe
public class Destructible : MonoBehaviour {

    public FracturedObject fracturedObject;

    void Awake() {

    }

    /// <summary>
    /// Only triggers from the Player layer break the pipe, and only when a fractured object is
    /// assigned.
    /// </summary>
    void OnTriggerEnter (Collider collider) {
        // Collision with any layer but player does nothing
        if (collider.gameObject.layer == LayerMask.NameToLayer("Player")
            && fracturedObject != null) {
         // Collision with player causes explosion
            Debug.Log ("Destructible.OnTriggerEnter: Collision with player");

            gameObject.SetActive(false);

            // Set fractured object to active and launch it
            fracturedObject.gameObject.SetActive(true);

            Vector3 src = collider.transform.position;
            // The blast is centred on the player's position with a fixed strength of 100.
            fracturedObject.Explode(src, 100.0f);
        }
    }
}
