/*
 * Places a health bar for this object inside a HUD hierarchy and keeps it over the object on
 * screen. Initialize must run first, because it creates the bar and caches the slider that
 * UpdateHPBar and updatePos use. TearDown destroys the bar.
 */
using UnityEngine;

public class ActorUI : MonoBehaviour {
    
    public Transform healthBarPrefab;

    [HideInInspector]
    public Transform dynamicTransform;
    public Transform hudTransform;
    public Camera hudCamera;
    private Transform healthBar;
    private UISlider healthSlider;

    public void Initialize() {
        // Reuses an existing holder by name, and only builds one with identity local position and
        // scale when none is found.
        dynamicTransform = hudTransform.Find ("dynamic elements");
        if (dynamicTransform == null) {
            GameObject obj = new GameObject();
            obj.name = "dynamic elements";
            obj.transform.parent = hudTransform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            dynamicTransform = obj.transform;
        }

        // Initialize health bar
        if (healthBarPrefab) {
            // Without a prefab, healthBar and healthSlider stay unset, and the other methods still
            // use them.
            healthBar = Instantiate(healthBarPrefab) as Transform;
            healthBar.parent = dynamicTransform;
            healthBar.transform.localPosition = new Vector3(0, 0, 0);
            healthBar.transform.localScale = new Vector3(1, 1, 1);
            healthSlider = healthBar.GetComponent<UISlider>();
        }
    }

    public void UpdateHPBar(float curr, float max) {
        // Uses the raw ratio with no clamping, so 30 of 120 gives 0.25.
        healthSlider.value = curr / max;
    }

    public void updatePos(float yOffset, float depth) {
        Transform theBar = healthBar;
        UIPanel panel = theBar.GetComponent<UIPanel>();
        UIWidget widget = theBar.GetComponent<UIWidget>();

        Vector3 worldPosition = this.transform.position;
        worldPosition.y += yOffset;
        Vector3 healthScreenPosition = Camera.main.WorldToViewportPoint(worldPosition);

        // Viewport x and y run from 0 to 1 across the screen, and z is the distance in front of
        // the camera. This test passes only while the raised point is visible.
        if (healthScreenPosition.z >= 0 &&
            healthScreenPosition.x >= 0 && healthScreenPosition.x <= 1 &&
            healthScreenPosition.y >= 0 && healthScreenPosition.y <= 1) {
            Vector3 dist =  this.transform.position - 
                Camera.main.transform.position;
            float distance = dist.magnitude;

            healthScreenPosition.z = depth;
            Vector3 myWorld = hudCamera.ViewportToWorldPoint(healthScreenPosition);

            theBar.position = myWorld;
            if (panel) panel.alpha = 1;
            if (widget) widget.alpha = 1;

            // 1/(d*0.05) equals 20/d, so at 40 units the scale is 0.5, and at 20 units or closer
            // it stays at 1.
            float scale = Mathf.Min(1.0f, 1.0f / (distance * 0.05f));
            theBar.localScale = new Vector3(scale, scale, 1);
        } else {
            //hide the health bar
            if (panel) panel.alpha = 0;
            // Alpha is set to 0 when off screen and set back to 1 when the point is on screen again.
            if (widget) widget.alpha = 0;
        }
    }

    public void TearDown() {
        // Lose the health bar
        if (healthBar && healthBar.gameObject) {
            Destroy(healthBar.gameObject);
        }
    }
}
