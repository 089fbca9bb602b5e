using UnityEngine;

/// <summary>
/// Holds an image and a data string for a pickup; it has no behaviour.
/// </summary>
public class InvObject : MonoBehaviour {

    public Texture2D image;
    public string invData;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
