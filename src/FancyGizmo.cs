/*
 * Base class for debug gizmos. While showHistory is on, Update calls the subclass's RecordHistory
 * every historyInterval seconds of frame time.
 */
using UnityEngine;

public abstract class FancyGizmo : MonoBehaviour
{
	public Color color = Color.yellow;
	public Vector3 positionOffset;
	
	// DEBUG: History vars
	public bool showHistory = false;
	public int maxHistory = 10;
	public float historyInterval = 0.1f;
	public Color historyFalloffColor = Color.black;
	private float timer;
	
	protected abstract void RecordHistory();
	
	void Update()
	{
	    timer += Time.deltaTime;
	    if(showHistory && timer >= historyInterval)
		{
			timer = 0f;
			RecordHistory();
	    }
	}
}
