using UnityEngine;

public class AmbientLightSetting : MonoBehaviour {

    public Color envAmbientLight;

    void Start() {
        //only when we are playing the ambient light is set
        if(Application.isPlaying == true) {
            RenderSettings.ambientLight = envAmbientLight;
        }
    }
}
