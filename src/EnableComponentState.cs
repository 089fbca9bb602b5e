using UnityEngine;

/// <summary>
/// This is a plain MonoBehaviour, not an FSM State.
/// </summary>
public class EnableComponentState : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
