/*
 * Fades a UIPanel's alpha linearly between from and to as t goes from 0 to 1, finding the panel
 * lazily on the same GameObject.
 */
using UnityEngine;

[AddComponentMenu("SceneTransitions/SmoothUIPanelAlpha")]
public class SceneTransitionUIPanelAlpha : SceneTransition
{
	public float from = 0.0f;
	public float to = 1.0f;

	UIPanel panel = null;

	void Awake()
	{
	}

	void FindPanel()
	{
		panel = GetComponent<UIPanel>();
	}

	public override void PrepareTransition ()
	{
		if (panel == null)
			FindPanel();

		base.PrepareTransition();
	}

	public override void UpdateTransition(float t)
	{
		if (panel == null)
			FindPanel();
		
		if (panel)
		{
			// With from 0 and to 1, a t of 0.25 gives an alpha of 0.25.
			panel.alpha = from * (1.0f - t) + to * t;
		}
	}
}
