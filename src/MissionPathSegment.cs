using UnityEngine;

public class MissionPathSegment : MonoBehaviour {
	// used for game logic, needs to be days rather than pixels
	private int segmentLength;
	// the current path length
	private int currentLength;
	// reference to the dash
	public UISprite dashObject;
	public int dashLength;

	/// <summary>
	/// Returns the length stored by SetTotalSegmentLength, independent of how much is currently
	/// drawn.
	/// </summary>
	public int TotalSegmentLength() {
		return segmentLength;
	}

	public int CurrentSegmentLength() {
		// Returns the drawn width of the dash, which lags the value given to SetSegmentLength
		// until the next Update.
		return dashObject.width;
	}

	// call to immediately set segment length to total length, if trackTotal is true
	public void SetTotalSegmentLength( int length, bool trackTotal ) {
		segmentLength = length;
		if (trackTotal) {
			SetSegmentLength(length);
		}
	}

	void Update() {
		dashObject.width = currentLength;
		// Shifts the dash right by half its width so its left edge stays at the segment origin,
		// e.g. width 40 puts the centre at x 20.
		dashObject.transform.localPosition = new Vector3(dashObject.width*0.5f, 0.0f, 0.0f);
	}

	public void SetSegmentLength( int length ) {
		currentLength = length;
	}
}
