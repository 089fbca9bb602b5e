/*
 * Loads the model's url into an embedded web view and shows its title, then closes on the OK
 * button, or on Escape when this popup is the current one and input is not blocked.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class WebviewPopupSceneController : PopupController
{
	public WebView_NGUI webView;
	public UILabel TitleLabel;
	
	protected WebviewPopupSceneModel model;
	
	public virtual void Start() 
	{
		model = (WebviewPopupSceneModel)sceneModel;
		webView.SetUrl(model.url);
		TitleLabel.text = model.title;
	}

	public void OnOkButtonPressed()
	{
		Close();
	}
	
	public virtual void Update()
	{
		if(UICamera.IsBlockingInput())
		{
			return;
		}
		
		if ((Input.GetKeyDown (KeyCode.Escape)) && (model == PopupManager.CurrentPopupDM))
		{
			Close ();
		}
	}
}
