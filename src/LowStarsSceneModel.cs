/// <summary>
/// StandardPopupDataModel subclass with only an empty constructor, adding no fields or behavior.
/// </summary>
public class LowStarsSceneModel:StandardPopupDataModel
{
	public LowStarsSceneModel ()
    {
	}
}
