using UnityEngine;

public class HealthReticleScaler : MonoBehaviour {
    
    public float refWidth; //what dimensions is the reticle designed for
    public float refHeight;
    
    public UISprite scaleController; //the reticle should match the scale of this sprite

	// Update is called once per frame
	void Update () {
        // Sizes the reticle relative to the sprite's current pixel size; refWidth or refHeight of
        // 0 divides by zero.
        transform.localScale = new Vector3(scaleController.width / refWidth, scaleController.height / refHeight, 1);
	}
}
