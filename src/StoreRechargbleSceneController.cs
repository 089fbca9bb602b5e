/*
 * At start, sets the HUD heading and clones the store button prefab itemCount times in a row
 * stepped by buttonGap.x. Each clone is hooked to the scroll camera, and the content boundary is
 * then widened and recentred so the camera can drag across the whole row.
 */
using UnityEngine;

public class StoreRechargbleSceneController : GameSceneController<StoreRechargbleSceneModel>
{
	public GameObject storeBigButtonPrefab;
	public UIWidget contentBoundry;
	public UIDraggableCamera scrollCamera;
	public GameObject scrollerItemParent;

	public Vector2 buttonGap;
	public UILabel nameLabel;
	public UILabel info1Label;
	public UILabel info2Label;
	public UILabel priceLabel;
		
	private int itemCount = 8;
	
	void Start()
	{
		PersistentSceneObjects persistantObjs = GetComponent<PersistentSceneObjects>();
		TopHUDController hud = persistantObjs.GetPersistentObjectComponent<TopHUDController>();
		hud.heading.text = "STORE";
		hud.subHeading.text = string.Empty;
		
		PopulateStoreList();
	}
	
	private void PopulateStoreList()
	{
		SyncDataFromServer();
		
		if(itemCount > 0)
		{
			GameObject firstItem = null;
			GameObject lastItem = null;
			
			Vector3 itemPos = storeBigButtonPrefab.transform.position;
			for(int i=0; i<itemCount; i++)
			{				
				lastItem = CreateScrollButtonWithDefaultsAtPosition(storeBigButtonPrefab, itemPos);
				
				// Each clone sits buttonGap.x to the right of the previous one; with 8 items and a
				// gap of 200, the last clone is 1400 units from the first.
				itemPos.x += buttonGap.x;
				if(i == 0)
				{
					firstItem = lastItem;
				}
			}
		
			// offscreen scroller hack
			contentBoundry.width += (int) Mathf.Abs(firstItem.transform.localPosition.x - lastItem.transform.localPosition.x);
			// Centring midway between the first and last buttons makes the widened boundary cover
			// the row evenly on both sides.
			contentBoundry.transform.position = (firstItem.transform.position + lastItem.transform.position)/2;
		}
	}
	
	private GameObject CreateScrollButtonWithDefaultsAtPosition(GameObject prefab, Vector3 pos)
	{
		GameObject scrollButton = (GameObject)GameObject.Instantiate(prefab);
		UIDragCamera draggableScroll = scrollButton.GetComponent<UIDragCamera>();
		
		// Position is set in world space before parenting, and assigning transform.parent keeps
		// that world position.
		scrollButton.transform.position = pos;
		scrollButton.transform.parent = scrollerItemParent.transform;
		draggableScroll.draggableCamera = scrollCamera;
		return scrollButton;
	}
	
	private void SyncDataFromServer()
	{
	}
}
