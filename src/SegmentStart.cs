/*
 * A marker component that Segment uses as its entrance to measure length.
 */
using UnityEngine;

public class SegmentStart : MonoBehaviour {
}
