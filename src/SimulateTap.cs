/*
 * Plays a scripted list of taps through NGUI's UICamera. For each Tap it waits for the tap's time,
 * works out a screen point, and fills UICamera's touch state by hand. It then sends a press, holds
 * for holdDelay, restores that state and sends a release.
 */
using UnityEngine;
using System.Collections;

public class SimulateTap : MonoBehaviour
{
	[System.Serializable]
	public class Tap
	{
		public float delay;
		public Vector2 at;
		public string relativePath;
		public Transform relativeTo;
	}

	public Transform tapSpot;
	public Tap[] taps;
	public Vector2 expectedScreenSize = new Vector2(320f, 480f);
	public float holdDelay = 0.5f;
	
	void Start()
	{
		if (tapSpot != null) tapSpot.gameObject.SetActive(false);
		StartCoroutine(Run());
	}
	
	IEnumerator Run()
	{
		WaitForSeconds pushDelay = new WaitForSeconds(holdDelay);
		
		// Per-axis factor from expectedScreenSize to the real screen. A 640x960 screen gives (2,
		// 2), so at (100, 50) becomes (200, 100).
		var scale = new Vector2(Screen.width/expectedScreenSize.x, Screen.height/expectedScreenSize.y);
		
		foreach (var t in taps)
		{
			// Delays count from level load, not from the previous tap. With holdDelay 0.5, a tap
			// at 2 ends near 2.5, so a tap with delay 3 waits about 0.5 s, and a time already past
			// waits 0.
			var nextDelay = Mathf.Max(t.delay-Time.timeSinceLevelLoad, 0f);
			Log.Debug<SimulateTap>("Waiting {0}s before tap", nextDelay);
			yield return new WaitForSeconds(nextDelay);
			
			var at = new Vector2(t.at.x, t.at.y);
			if (!string.IsNullOrEmpty(t.relativePath) && t.relativeTo == null)
			{
				var go = GameObject.Find(t.relativePath);
				if (go != null) t.relativeTo = go.transform;
			}
			
			var cam = (Camera)null;
			
			if (t.relativeTo != null) cam = NGUITools.FindCameraForLayer(t.relativeTo.gameObject.layer);
			
			// A relative tap offsets at, in unscaled pixels, from the target's screen position.
			// With no target, or no camera for its layer, at is scaled as an absolute point.
			if (t.relativeTo != null && cam != null )
			{
				var wp = cam.WorldToScreenPoint(t.relativeTo.position);
				at.x += wp.x; at.y += wp.y;
			}
			else
			{
				at.Scale(scale);
			}
			
			var touchId = Random.Range(300,600);
			var currentTouch = UICamera.GetTouch(touchId);
			currentTouch.touchBegan = false;
			currentTouch.delta = Vector2.zero;
			currentTouch.pos = at;
			UICamera.currentTouch = currentTouch;
			// On a miss, fallThrough becomes the hovered object, or genericEventHandler if that is
			// null too.
			if (!UICamera.Raycast(currentTouch.pos, out UICamera.lastHit))
                UICamera.hoveredObject = UICamera.fallThrough;
			if (UICamera.hoveredObject == null) UICamera.hoveredObject = UICamera.genericEventHandler;
			currentTouch.last = currentTouch.current;
			currentTouch.current = UICamera.hoveredObject;
			UICamera.lastTouchPosition = currentTouch.pos;
			currentTouch.pressedCam = UICamera.currentCamera;
			
			var theHit = UICamera.lastHit;
			var theHoveredObject = UICamera.hoveredObject;
			var theCurrent = currentTouch.current;
			
			if (tapSpot != null)
			{
				// Display the visual for the tap
				tapSpot.position = currentTouch.pressedCam.ScreenToWorldPoint(at);
				tapSpot.gameObject.SetActive(true);
			}
			
			// Press
			UICamera.eventHandler.ProcessTouch(true,false);
			
			yield return pushDelay;

			// restore state for release
			UICamera.currentTouch = currentTouch;
			UICamera.lastHit = theHit;
			UICamera.hoveredObject = theHoveredObject;
			currentTouch.current = theCurrent;
			
			currentTouch.last = currentTouch.current;
			currentTouch.current = UICamera.hoveredObject;
			UICamera.lastTouchPosition = currentTouch.pos;
			currentTouch.pressedCam = UICamera.currentCamera;
			
			// Release
			UICamera.eventHandler.ProcessTouch(false,true);
			
			if (tapSpot != null)
			{
				tapSpot.gameObject.SetActive(false);
			}

		}
	}

	
}
