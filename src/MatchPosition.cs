/*
 * Copies a tracked transform's position every frame; MatchTransform sets the target and snaps at
 * once, so there is no one-frame lag.
 */
using UnityEngine;

public class MatchPosition : MonoBehaviour {
	

	private Transform trackingTransform;
	public MatchPosition(){}
	
	public void MatchTransform(Transform trans){
		trackingTransform = trans;	
		transform.position = trackingTransform.position;
	}
	
	
	void Update (){	
		// Unity's bool test on the Transform is also false once the target is destroyed.
		if (trackingTransform)	transform.position = trackingTransform.position;	
						
	}
}
