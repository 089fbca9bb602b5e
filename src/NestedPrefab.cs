using UnityEngine;

/// <summary>
/// Also runs in the editor, but only adds its child copy in play mode.
/// </summary>
[ExecuteInEditMode]
public class NestedPrefab : MonoBehaviour
{

    public Transform  prefab;
    public GameObject callbackTarget;
    public string     callbackFunction;

    // Do all prefab instantiation in Awake() as this will run before Start()
    void Awake()
    {
        // Bail out if no prefab has been supplied or we are not playing
        if ( prefab == null || !Application.isPlaying )
        {
            return;
        }

        // Instantiate the prefab and attach it to ourself
        Transform p = ( Instantiate( prefab ) as Transform );
        p.parent = this.transform;

        // Mirror the prefab's transform so that the instantiated prefab is 
        // centred on our script's gameobject
        p.localPosition = prefab.localPosition;
        p.localScale    = prefab.localScale;
        p.localRotation = prefab.localRotation;

        if ( callbackTarget != null )
            callbackTarget.gameObject.SendMessage( callbackFunction, gameObject, SendMessageOptions.DontRequireReceiver );
    }
}
