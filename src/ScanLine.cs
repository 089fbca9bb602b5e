/*
 * Camera image effect that blits each rendered frame through mat, passing a scan line position and
 * clamped settings as shader properties. The position falls by scanSpeed per second and wraps to 1
 * once it drops below -scanPadding; Reset sets it back to 0.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScanLine : MonoBehaviour {

    public Material mat;
    public Texture scanLineTexture;
    public float scanSpeed;
    public float scanPadding;
    public float scanSize;
    public float scanAlphaMultiplier = 1;
    public float scanTileSize = 1;
    public float depthStart;
    public float depthEnd;

    private int textureId;
    private float currentYPos;

    private void Start() {
        // Has the camera render a depth texture for the material's depth range settings.
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        Reset();
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination) {
        // The texture is sent again only when a different texture is assigned, compared by
        // instance ID.
        if (scanLineTexture != null && textureId != scanLineTexture.GetInstanceID()) {
            textureId = scanLineTexture.GetInstanceID();
            mat.SetTexture("_ScanLine", scanLineTexture);
        }

        // Example: scanSpeed 0.5 and scanPadding 0.2 take 2.4 seconds to go from 1 to below -0.2
        // and wrap.
        currentYPos -= Time.deltaTime*scanSpeed;

        if(currentYPos < -scanPadding)
            currentYPos = 1;
		
		// Clamping writes back into the fields, so out-of-range inspector values are corrected
		// every frame.
		scanAlphaMultiplier = Mathf.Clamp01(scanAlphaMultiplier);
        scanSize = Mathf.Clamp(scanSize, 0.0001f, 1.0f); //this can never be 0!!
        depthStart = Mathf.Clamp01(depthStart);
        depthEnd = Mathf.Clamp01(depthEnd);

        mat.SetFloat("_ScanYPos", currentYPos);
        mat.SetFloat("_DepthStart", depthStart);
        mat.SetFloat("_DepthEnd", depthEnd);
        mat.SetFloat("_ScanSize", scanSize);
        mat.SetFloat("_ScanAlphaMultiplier", scanAlphaMultiplier);
        mat.SetFloat("_ScanTileSize", scanTileSize);

        Graphics.Blit(source, destination, mat);
    }


    public void Reset() {
        currentYPos = 0;
    }
}
