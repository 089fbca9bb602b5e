using UnityEngine;

public class SceneTransitionRotateSpecific : SceneTransitionRotate {

	public SceneRegistry.Scene destinationScene;

	private bool skip = false;

	public override void PrepareTransition ()
	{
		skip = false;

		// Runs only when the scene being transitioned from matches destinationScene.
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
