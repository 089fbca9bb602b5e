using UnityEngine;

/// <summary>
/// One entry of the scene history: the scene it is for and the entry below it. SceneTransitionManager
/// writes _scene and _previous.
/// </summary>
public class SceneModel
{
	public SceneRegistry.Scene _scene;
	public SceneModel _previous;

	/// <summary>
	/// When not null, two entries of the same scene count as distinct unless their historyRefs are equal.
	/// </summary>
	public object historyRef;
}
