/*
 * Popup data that holds the list of extra gacha items.
 */
using System.Collections.Generic;
using ThriftProtocol;

public class GachaBonusPopupModel : StandardPopupDataModel
{
	public List<GachaExtraItem> bonusItems;
}
