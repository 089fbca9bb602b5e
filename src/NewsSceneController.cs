using UnityEngine;

/// <summary>
/// 새소식
/// </summary>
public class NewsSceneController : PopupController
{
    public WebView_NGUI webView;

    protected NewsSceneModel model;

    // Use this for initialization
    public virtual void Start()
    {
        model = (NewsSceneModel)sceneModel;
        webView.SetUrl(model.url);
    }

    public void OnOkButtonPressed()
    {
        Close();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // ignore input if our UI has not been disabled
        if (UICamera.IsBlockingInput())
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes only if this popup is the topmost one.
            if (model == PopupManager.CurrentPopupDM)
            {
                Close();
            }
        }
    }
}
