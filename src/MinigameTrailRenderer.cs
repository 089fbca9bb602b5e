/*
 * On Awake, spawns the trail prefab as a child at the local origin and then deactivates itself.
 * EnableTrail and DisableTrail toggle the whole object, showing or hiding the trail with it.
 */
using UnityEngine;

public class MinigameTrailRenderer : MonoBehaviour {

    public string name;
    public GameObject trailPrefab;

    void Awake() {
        // True only when a prefab is assigned; without one the object stays active.
        if ( !trailPrefab == false ) {
            GameObject trailObj = Instantiate( trailPrefab ) as GameObject;

            trailObj.transform.parent        = transform;
            trailObj.transform.localPosition = Vector3.zero;
            trailObj.transform.localRotation = Quaternion.identity;

            this.gameObject.SetActive( false );
        }
    }

    public void EnableTrail( string name ) {
        gameObject.SetActive( true );
    }

    public void DisableTrail( string name ) {
        gameObject.SetActive( false );
    }
	
}
