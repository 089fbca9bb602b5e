using UnityEngine;

/// <summary>
/// Keeps a shadow object on the ground directly beneath this object every frame.
/// </summary>
public class BlobShadow : MonoBehaviour {

    public GameObject shadowObject;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
        if (shadowObject == null)
        {
            return;
        }

        // Default to below the player, near ground level
        Vector3 newShadowPos = new Vector3(gameObject.transform.position.x, 0.01f, gameObject.transform.position.z);
        // Find a more accurate shadow position by raycasting below the player to find the ground
        RaycastHit hit;
        // Ray hits only Ground and Obstacle layers, so the shadow never lands on characters or
        // pickups; with no hit it falls back to y = 0.01.
        if (Physics.Raycast(gameObject.transform.position, Vector3.down, out hit, float.PositiveInfinity, 1 << Constants.Layers.Ground | 1 << Constants.Layers.Obstacle))
        {
            newShadowPos = hit.point;
            // Small lift above the hit surface avoids z-fighting with the ground.
            newShadowPos.y += 0.01f;
        }
        // Move shadow object to new position
        shadowObject.transform.position = newShadowPos;
	}
}
