/*
 * Popup whose buttons either close it, or open the app store review page and then close.
 */
using UnityEngine;

public class RateUsSceneController : PopupController
{
    public void OnCloseButton()
    {
        Close();
    }

    public void OnRateButton()
    {
        Ixdalor.SocialService.openCustomerRelationPage("APP_STORE");
        Close();
    }
}
