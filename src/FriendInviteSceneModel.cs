/// <summary>
/// Scene model for friend invites, adding no data or behavior of its own.
/// </summary>
public class FriendInviteSceneModel : SceneModel
{
	public FriendInviteSceneModel()
	{
	}
}
