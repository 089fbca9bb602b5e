/*
 * Base for popup controllers. On Awake it takes the topmost model from PopupManager, offsets its
 * camera and position by the model id, and registers with the manager. Dispose destroys the object
 * and tells the manager, which lets it continue its queue.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
	public Model sceneModel;
	
	public class Model
	{
		public int id;
		public SceneRegistry.Scene scene = SceneRegistry.Scene._NULL;
		
		public bool _destroy = false;

		public string GetAnalyticsName()
		{
			return scene.ToString();
		}
		
		public string GetAnalyticsId()
		{
			return id.ToString();
		}
		
		public virtual string GetAnalyticsInfo()
		{
			return string.Empty;
		}
	}

	public virtual void Awake ()
	{
		sceneModel = PopupManager.CurrentPopupDM;
		
		if (sceneModel == null)
		{
			Log.Warning("PopupController.Awake: No Model on the stack");
			return;
		}
		
		AdjustCameraAndPosition();
		
		PopupManager.RegisterPopupController(this);
	}

	protected virtual void AdjustCameraAndPosition()
	{
		Camera camera = GetComponent<Camera>();

		if (camera == null)
			return;
		
		// An id of 3 gives a depth of 13 and a z offset of -3, so newer popups draw above older
		// ones.
		camera.depth = sceneModel.id + 10;

		transform.AddLocalPosition(new Vector3(0, 0, -sceneModel.id));
	}

	public virtual void Close()
	{
		PopupManager.Hide(sceneModel);
	}

	public virtual void Dispose()
	{
		Destroy(gameObject);
		PopupManager.RegisterPopupDisposed();
	}
}
