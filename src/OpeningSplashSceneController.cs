/*
 * Forces landscape at start, switches to auto-rotation half a second later, and after
 * timeToNextScene seconds pushes the opening cinematic scene.
 */
using System.Collections;
using UnityEngine;

public class OpeningSplashSceneController : GameSceneController<OpeningSplashSceneModel>
{
    public float timeToNextScene;

    IEnumerator Start()
    {
        Screen.orientation = ScreenOrientation.Landscape;
        // Invoke finds setToAutoRotate by its name string.
        Invoke("setToAutoRotate", 0.5f);
        yield return new WaitForSeconds(timeToNextScene);
        OpeningCinematicSceneModel model = new OpeningCinematicSceneModel();
        SceneTransitionManagerHelper.PushToScene(SceneRegistry.Scene.OpeningCinematic, model);
    }

    void setToAutoRotate()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
    }
}
