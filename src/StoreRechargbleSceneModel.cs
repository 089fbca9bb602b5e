/// <summary>
/// SceneModel subclass holding only a heading string that defaults to STORE.
/// </summary>
public class StoreRechargbleSceneModel:SceneModel
{
	public string headingString = "STORE";

	public StoreRechargbleSceneModel ()
	{
	}
}
