/*
 * Button that, in a StartupManager callback, picks the TutorialLinks entry for linkKey, or else
 * the "Default" entry, and when pressed opens a web view popup at that link's URL.
 */
using UnityEngine;
using ThriftDataModel;

public class WebLinkButtonController : ButtonController
{
	public string linkKey;
    private TutorialLink linkData;

    void Start()
    {
        // Points the inherited target and functionName at this object's OnButtonPressed.
        target = gameObject;
        functionName = "OnButtonPressed";
        
        //set link from DataModel
        Singleton<StartupManager>.Instance.Callback(()=> {
            if (Singleton<DataModelManager>.Instance.DataModel.TutorialLinks.ContainsKey(linkKey))
            {
                linkData = Singleton<DataModelManager>.Instance.DataModel.TutorialLinks[linkKey];
            }
            else
            {
                linkData = Singleton<DataModelManager>.Instance.DataModel.TutorialLinks["Default"];
            }
        });
    }
    
    void OnButtonPressed()
    {
        // Null until the callback has run, so an earlier press does nothing.
        if (linkData != null)
        {
            WebviewPopupSceneModel popup = new WebviewPopupSceneModel(linkData.LinkUrl, "도움말");
            PopupManager.Show(popup);
        }
    }
}
