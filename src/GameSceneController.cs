/*
 * Copies this scene's lockStartupConnection flag to the StartupManager singleton before the base
 * controller's Awake runs.
 */
using UnityEngine;

public class GameSceneController<T> : SceneController<T> where T : SceneModel {

	public bool lockStartupConnection = false;
	
	// Use this for initialization
	public override void Awake() {
		StartupManager sMgr = Singleton<StartupManager>.Instance;
		sMgr.lockStartupConnection = this.lockStartupConnection;
		
		base.Awake();
	}
}
