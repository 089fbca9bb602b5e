/*
 * Base for minigame controllers that exposes a static instance cast to T. It pauses by zeroing
 * Time.timeScale, then broadcasts OnPause and shows the pause menu.
 */
using UnityEngine;

public class MinigameController<T, M> : GameSceneController<M>
	where T: class
	where M: SceneModel
{

	public const string kOnPause = "OnPause";

	public static T instance;
	public bool isPaused = false;
	public GameObject pauseMenu;

	protected float savedTimeScale;

	public void OnTogglePauseMenu()
	{
		isPaused = !isPaused;
		if (isPaused)
		{
			// The scale is saved only when pausing, so unpausing restores the value from before
			// the pause.
			savedTimeScale = Time.timeScale;
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = savedTimeScale;
		}
		
		SceneControllerBase.Broadcast(kOnPause, isPaused);
		
		if (pauseMenu != null)
		{
			pauseMenu.SetActive(isPaused);
		}
	}

	public override void Awake()
	{
		base.Awake ();
		instance = this as T;
	}

	public virtual void OnDisable()
	{
		instance = null;
	}
}
