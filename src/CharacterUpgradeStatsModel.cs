/// <summary>
/// Standard popup data that carries a character detail scene model for the stats it shows.
/// </summary>
public class CharacterUpgradeStatsModel : StandardPopupDataModel
{
	public CharacterDetailSceneModel charDetailSceneModel;
}
