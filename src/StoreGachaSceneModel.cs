/// <summary>
/// SceneModel subclass with only an empty constructor; GotoStore creates one when pushing
/// StoreGacha.
/// </summary>
public class StoreGachaSceneModel:SceneModel
{
	public StoreGachaSceneModel ()
	{
	}
}
