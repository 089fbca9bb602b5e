/// <summary>
/// Instantiated at startup beside the other services. It has no work of its own: the profile
/// comes with every server response.
/// </summary>
public class SyncGameData : Singleton<SyncGameData>
{
}
