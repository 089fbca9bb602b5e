/*
 * Scene data carrying a single mission id, which stays -1 until a caller sets one.
 */
using ThriftDataModel;
using Ixdalor;

public class CharacterPrepSceneModel : SceneModel
{
	public int missionId = -1;
}
