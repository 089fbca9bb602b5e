/*
 * Scene data for a gacha reveal: string id lists for each gear category, bonus items, integer id
 * lists for gifted gear, and a shader glow parameter name.
 */
using System.Collections.Generic;
using ThriftProtocol;

public class GachaRevealSceneModel : SceneModel
{
	public const string SHADER_GLOW_PARAM_PEDESTAL = "_Glow";

	public List<string> rangedIds;

	public List<string> meleeIds;

	public List<string> techIds;

	public List<GachaExtraItem> bonusItems;

	public List<int> giftedRangeIds;

	public List<int> giftedMeleeIds;

	public List<int> giftedTechIds;
}
