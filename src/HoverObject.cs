/*
 * Once the object falls to hoverHeight or below, turns off gravity, stops it and plays the float
 * animation if one is set.
 */
using UnityEngine;

public class HoverObject : MonoBehaviour {

    public Animation floatAnimation;
    public float hoverHeight = 2f;

    void Update () {
	    // Checked every frame, so velocity is zeroed again on each frame the object stays at or
	    // below the height.
	    if(transform.position.y <= hoverHeight)
        {
            rigidbody.useGravity = false;
            rigidbody.velocity = Vector3.zero;
            if(floatAnimation != null)
            {
                floatAnimation.Play();
            }
        }
	}
}
