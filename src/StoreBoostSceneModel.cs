/// <summary>
/// Empty SceneModel subclass with no fields or behavior.
/// </summary>
public class StoreBoostSceneModel : SceneModel {}
