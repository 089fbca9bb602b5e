/*
 * Shows one rewarded item with its count, attached under a given transform.
 */
using UnityEngine;
using ThriftDataModel;

public class RewardHolder : MonoBehaviour {
	public UILabel itemCount;
	
	public ItemDescriptionButtonController itemController;
	
	public void Initialize(Item item, int count, Transform rootObject)
	{
		Utilities.ReparentTransformWRT(rootObject, transform);
		// A count of 3 displays as "x3".
		itemCount.text = "x" + count;
		
		itemController.SetDetailsWithItemFirstTimeIconDisplay(item, null, null, null);
	}
}
