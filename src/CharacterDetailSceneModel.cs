/// <summary>
/// Scene data with a character name plus hp, ranged damage, melee damage and max-level values, each
/// paired with an increment field.
/// </summary>
public class CharacterDetailSceneModel : SceneModel
{
	public string characterName = "-";

	public int hp;
	public int hpInc;
	public int rangedDmg;
	public int rangedDmgInc;
	public int meleeDmg;
	public int meleeDmgInc;
	public int maxLevel;
	public int maxLevelInc;
}
