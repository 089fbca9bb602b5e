/*
 * Places a side-specific marker next to a UI widget. Only the chosen left or right child is shown,
 * set just past the widget's edge, rotated around Z and moved to the widget's draw depth.
 */
using UnityEngine;

public class PressToPlayWidget : MonoBehaviour {
	public GameObject leftSided;
	public GameObject rightSided;

	/// <summary>
	/// Works on a copy of this whole object, so this one is left unparented and unchanged.
	/// </summary>
	public GameObject CloneAndAttachToWidget( UIWidget widget, bool isLeftSided = false, float localOffset = 0.0f, float localRotation = 0.0f, float localScale = 1.0f ) {
		GameObject clone = (GameObject)Instantiate( gameObject );
		PressToPlayWidget component = clone.GetComponent< PressToPlayWidget >();
		component.AttachToWidget( widget, isLeftSided, localOffset, localRotation, localScale );
		return clone;
	}

	public void AttachToWidget( UIWidget widget, bool isLeftSided = false, float localOffset = 0.0f, float localRotation = 0.0f, float localScale = 1.0f ) {
		GameObject newSide = isLeftSided ? leftSided : rightSided;
		UIWidget newSideWidget = newSide.GetComponent< UIWidget >();

		// Widths are ints, so the halving truncates: a widget width of 101, a side width of 40 and
		// an offset of 5 give 70 + 5 = 75, negated to -75 for the left side.
		float localPosition = ( isLeftSided ? -1 : 1 ) * ( ( widget.width + newSideWidget.width ) / 2 + localOffset );

		leftSided.SetActive( isLeftSided );
		rightSided.SetActive( !isLeftSided );

		transform.parent = widget.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		// Rotation goes on the root, so the side's offset turns with it, while the scale is
		// applied only to the side.
		transform.localRotation = Quaternion.AngleAxis( localRotation, new Vector3( 0, 0, 1 ) );

		newSide.transform.localPosition = new Vector3( localPosition, 0, 0 );
		newSide.transform.localScale = new Vector3( localScale, localScale, 1.0f );

		// Depth handling - set base depth to the widget depth and then shift the depth of any sub objects
		int depthShift = widget.depth - newSideWidget.depth;
		// The list includes the side widget itself. With a widget depth of 10 and a side depth of
		// 3, everything is raised by 7 and keeps its order relative to the side.
		UIWidget[] subWidgets = newSideWidget.GetComponentsInChildren< UIWidget >();

		foreach( UIWidget subWidget in subWidgets ) {
			subWidget.depth += depthShift;
		}
		newSideWidget.depth = widget.depth;
	}
}
