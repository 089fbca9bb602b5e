/*
 * Stretches a widget to the width of anchorTo: relative 0 is its left edge and 1 is its right
 * edge.
 */
using UnityEngine;

public class ListUtil {
	public static void AnchorWidth(Transform anchorTo, UIWidget widget)
	{
		widget.leftAnchor.target = anchorTo;
		widget.leftAnchor.absolute = 0;
		widget.leftAnchor.relative = 0;
		
		widget.rightAnchor.target = anchorTo;
		widget.rightAnchor.absolute = 0;
		widget.rightAnchor.relative = 1;
	}
}
