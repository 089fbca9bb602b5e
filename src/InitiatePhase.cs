using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// First phase: shows the swipe hint until the player presses, releases or drags right, then hands
/// over to nextPhase.
/// </summary>
public class InitiatePhase : MonoBehaviour 
{
	public TweenPosition swipeHint;
	public Transform swipeToPos;
	
	public MonoBehaviour nextPhase;
	
	public SwipeGestureController swipeDetect;
	public GameObject cubeParent;
	
	/// <summary>
	/// The hint tween starts from wherever the hint is placed; its end point follows swipeToPos
	/// every frame in Update.
	/// </summary>
	void Start() 
	{
        swipeHint.gameObject.SetActive(true);
        cubeParent.SetActive(true);
		swipeHint.from = swipeHint.transform.localPosition;
		swipeHint.enabled = true;
		
        swipeDetect.pressDelegate = InitialTouch;
        swipeDetect.dragDelegate = IntialDrag;
	}

    public void IntialDrag(Vector2 delta)
    {
		// for the swipe to next scene properly, only need swipe with right component
        if (delta.x > 0.001f)
        {
            StartCoroutine(Transition());
		}
	}
	
	public void InitialTouch(bool pressed)
	{
		if(!pressed)
		{						
			StartCoroutine(Transition());
		}
	}
	
	void Update()
    {
		swipeHint.to = swipeToPos.localPosition;
	}

	IEnumerator Transition() 
	{
		// to prevent double registration,
		// this will be call again in next scene (play phase) accordingly
        swipeDetect.pressDelegate = null;
        swipeDetect.dragDelegate = null;

		// Update keeps reading swipeHint, and this phase is only disabled after the yield. Update
		// may therefore run once more after the hint is destroyed.
		Destroy(swipeHint.gameObject);
		yield return null;		
		
		enabled = false;
		nextPhase.enabled = true;
	}
}
