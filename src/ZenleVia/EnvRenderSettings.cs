/*
 * Holds one environment's fog, ambient light, skybox, far clip plane and path horizon, and applies
 * them at runtime. ApplySettings turns fog on or off at once and swaps the skybox. It overrides
 * the camera's far clip plane and the path's far horizon only when their values are positive. It
 * also starts coroutines that blend fog and ambient light from the scene's current values to these
 * over interpolationTime seconds. CaptureSettings copies the scene's current ambient light into
 * envAmbientLight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZenleVia
{
    public class EnvRenderSettings : MonoBehaviour
    {
        public bool fog;
        public float interpolationTime = 1.0f;

        public Material envSkyboxMaterial;

        public Color envAmbientLight;
        public Color fogColor = Color.white;
        public FogMode fogMode = FogMode.Linear;
        public float fogDensity = 0.01f;
        public float linearFogStart = 5.0f;
        public float linearFogEnd = 150.0f;

        /// <summary>
        /// -1, or any value of zero or less, leaves the camera and the path unchanged.
        /// </summary>
        public float cameraFarClipPlane = -1;
        public float pathHorizon = -1;

        public void CaptureSettings()
        {
            envAmbientLight = RenderSettings.ambientLight;
        }

        public void ApplySettings(PathManager pathManager, Camera gameCam)
        {
            // Outside play mode this method changes nothing.
            if (Application.isPlaying)
            {
                RenderSettings.fog = fog;
                if (fog)
                {
                    StartCoroutine(FogInterpolationCoroutine());
                }
                StartCoroutine(AmbientLightInterpolationCoroutine());
                if (envSkyboxMaterial != null)
                {
                    // gameCam must carry a Skybox component whenever a skybox material is set.
                    gameCam.GetComponent<Skybox>().material = envSkyboxMaterial;
                }

                if (cameraFarClipPlane > 0)
                {
                    gameCam.farClipPlane = cameraFarClipPlane;
                }
                if (pathHorizon > 0)
                {
                    pathManager.farHorizon = pathHorizon;
                }
            }
        }

        IEnumerator FogInterpolationCoroutine()
        {
            // The fog mode switches immediately; only color, density, start and end distance
            // blend.
            RenderSettings.fogMode = fogMode;
            float elapsedTime = 0.0f;

            Color oldColor = RenderSettings.fogColor;
            float oldDensity = RenderSettings.fogDensity;
            float oldStart = RenderSettings.fogStartDistance;
            float oldEnd = RenderSettings.fogEndDistance;
            while (elapsedTime < interpolationTime)
            {
                elapsedTime += Time.deltaTime;
                // On the last frame the factor can pass 1, for example 1.02, but Lerp clamps it,
                // so the target is reached exactly. With interpolationTime zero or less the loop
                // never runs and the values stay as they were.
                float factor = elapsedTime / interpolationTime;

                RenderSettings.fogColor = Color.Lerp(oldColor, fogColor, factor);
                RenderSettings.fogDensity = Mathf.Lerp(oldDensity, fogDensity, factor);
                RenderSettings.fogStartDistance = Mathf.Lerp(oldStart, linearFogStart, factor);
                RenderSettings.fogEndDistance = Mathf.Lerp(oldEnd, linearFogEnd, factor);

                yield return null;
            }
        }

        IEnumerator AmbientLightInterpolationCoroutine()
        {
            Color oldColor = RenderSettings.ambientLight;

            float elapsedTime = 0.0f;

            while (elapsedTime < interpolationTime)
            {
                elapsedTime += Time.deltaTime;
                float factor = elapsedTime / interpolationTime;

                RenderSettings.ambientLight = Color.Lerp(oldColor, envAmbientLight, factor);
                yield return null;
            }
        }
    }
}
