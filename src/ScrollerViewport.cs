using UnityEngine;

/// <summary>
/// Marks the visible rectangle of a scrolling list by its top-left and bottom-right corners.
/// </summary>
public class ScrollerViewport : MonoBehaviour
{
	public Transform topLeft;
	public Transform bottomRight;
}
