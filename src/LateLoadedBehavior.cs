/*
 * Base for components that must not tick until set up: Update and LateUpdate call the virtual Real
 * variants only after a subclass calls Init.
 */
using UnityEngine;

public abstract class LateLoadedBehavior : MonoBehaviour {
	private bool initialized;
	protected LateLoadedBehavior() {}
	protected void Init() {
		this.initialized = true;
	}
	protected virtual void RealUpdate() {}
	public void Update() {
		if (this.initialized) this.RealUpdate();
	}
	protected virtual void RealLateUpdate() {}
	public void LateUpdate() {
		if (this.initialized) this.RealLateUpdate();
	}
}
