/*
 * Test controller with two methods that each build a popup model, one cancel/OK and one
 * single-button with a null texture, and show it through PopupManager; the button callbacks only
 * log.
 */
using UnityEngine;

public class PopupTestSceneController : GameSceneController<PopupTestSceneModel>
{
    public void Popup1()
    {
        var model = StandardPopupDataModel.CancelOk("Hello", "really long message here", Ok, Cancel, StandardPopupDataModel.StandarPopupType.Normal);
        PopupManager.Show(model);
    }
    
    public void Popup2()
    {
        var model = TexturedPopupSceneModel.OneWithTexture(null, "One button", "suppossed to be a long one here", "Hm?", Ok);
        PopupManager.Show(model);
    }
    
    public void Ok()
    {
        Debug.Log("OK");
    }
    
    public void Cancel()
    {
        Debug.Log("CANCEL");
    }
}
