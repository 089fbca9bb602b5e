using UnityEngine;

public class SceneTransitionRotateSpecific : SceneTransitionRotate {

	public SceneRegistry.Scene destinationScene;

	private bool skip = false;

	public override void PrepareTransition ()
	{
		skip = false;

		// Runs only when the other scene of the move matches destinationScene: the scene pushed to,
		// or on a pop the scene being left, so one setting covers going there and coming back.
		if(destinationScene != SceneTransitionManagerHelper.otherScene)
		{
			skip = true; 
		}

		if (skip)
		{
			return;
		}

		base.PrepareTransition();
	}

	public override void UpdateTransition(float t)
	{
		if (skip)
		{
			return;
		}

		base.UpdateTransition(t);
	}
}
