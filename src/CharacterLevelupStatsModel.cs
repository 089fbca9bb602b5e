/// <summary>
/// Scene data with start and end values for level, melee damage, ranged damage and hp, plus a
/// character name and an optional pop-scene override that defaults to _NULL.
/// </summary>
public class CharacterLevelupStatsModel : SceneModel
{
	public int startLevel;
	public int endLevel;

	public int startMeleeDmg;
	public int endMeleeDmg;
	public int startRangedDmg;
	public int endRangedDmg;

	public int startHp;
	public int endHp;

	public string charName = "";
	public SceneRegistry.Scene popSceneOverride = SceneRegistry.Scene._NULL;
}
