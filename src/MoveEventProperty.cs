using UnityEngine;

// Simply refers to public fields of an object

public class MoveEventProperty<T, S> : MoveEvent {
	public string propertyName;
	public EventComparison Comparison;
	public S triggerValue;
	/// <summary>
	/// Between is exclusive at both ends: triggerValue &lt; value &lt; triggerValue2.
	/// </summary>
	public S triggerValue2; // Used with 'Between' comparison
	
	public bool relativeTo; // Is the source relative to target?
	protected GameObject targetGameObject;
	
	protected T source;	// Source of a comparison
	protected T target; // Target of a comparison
	
	public void Start() {
		base.Start();
		// The target of a comparison is always the player.
		targetGameObject = PlayerController.instance.gameObject;
	}
}
