/*
 * Registers with LoadingPopupManager on Awake and destroys its object if refused.
 */
using UnityEngine;

public class LoadingPopupController : MonoBehaviour
{
	public virtual void Awake()
	{
		if (!LoadingPopupManager.RegisterLoadingPopupController(this))
		{
			Destroy(this.gameObject);
		}
	}

	public virtual void Destroy()
	{
		Destroy(gameObject);
	}
}
