/// <summary>
/// Popup model targeting LoadWaitPopup whose loading flag starts true; only LoadingComplete clears
/// it.
/// </summary>
public class LoadWaitPopupModel : PopupController.Model
{
    bool isLoading = true;

    public LoadWaitPopupModel()
    {
        scene = SceneRegistry.Scene.LoadWaitPopup;
    }

    public bool IsLoading { get { return isLoading; } }
    public void LoadingComplete() { isLoading = false; }
}
