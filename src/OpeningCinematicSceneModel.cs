/*
 * Empty SceneModel subclass that adds no fields, constructor or behavior.
 */
using ThriftDataModel;

public class OpeningCinematicSceneModel : SceneModel {}
