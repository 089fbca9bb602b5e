/*
 * Displays the bonus items of the current popup model as a centered row of icons with amount
 * labels. Start runs the base setup and then ShowItems, which creates one icon per bonus item,
 * sized from the background width. ShowItems then hands the list to PositionItems, which spreads
 * the icons evenly around x = 0.
 */
using UnityEngine;
using System.Collections.Generic;
using ThriftDataModel;
using ThriftProtocol;

public class GachaBonusPopupController : StandardPopupController
{
	public GameObject imagesParent;
	public GameObject itemPrefab;
	public UISprite bgSprite;
	//how far apart, by size, the items are to each other
	public float offsetScale;	
	
	public override void Start() {
		base.Start();
		ShowItems();
	}

	public override void Awake ()
	{
		base.Awake();
	}
	
	private void ShowItems()
	{		
		List<GameObject> items = new List<GameObject>();
		Vector3 localPos = new Vector3(0, 0, 0);
		// Icon height is 30% of the background width, e.g. a width of 600 gives 180.
		int itemWidth = (int)(bgSprite.width * 0.3f);;
		
		GachaBonusPopupModel model = (PopupManager.CurrentPopupDM as GachaBonusPopupModel);
		foreach(var extraItem in model.bonusItems)
		{
			int itemId = extraItem.ItemId;
			int amount = extraItem.Amount;
			
			GameObject item = (GameObject)Instantiate(itemPrefab);
			item.transform.parent = imagesParent.transform;
			item.transform.localScale = new Vector3(1, 1, 1);
			item.transform.localPosition = localPos;
			item.GetComponent<UITexture>().height = itemWidth;
			
			UILabel label = item.GetComponentInChildren<UILabel>();
			label.text = amount.ToString();
			
			//set icon
			ItemIcon icon = item.GetComponent<ItemIcon>();
			DataModel d = Singleton<DataModelManager>.Instance.DataModel;
			Item i = d.Items[itemId];
			icon.setIcon(i.AssetName, d.GetItemBundleId(i));
			
			items.Add(item);
		}
		// localPos is a struct passed by value, so PositionItems works on its own zero vector, and
		// every item keeps y = 0.
		PositionItems(items, localPos);
	}
	
	private void PositionItems(List<GameObject> items, Vector3 localPos)
	{
		int count = items.Count;
		if (count<1) 
		{
			return;
		}
		
		float itemWidth = items[0].GetComponent<UITexture>().width;
		float itemOffset = itemWidth * offsetScale;
		
		// Simplifies to itemOffset*(count-1)/2, which centers the row: width 100, offsetScale 1.2
		// and 3 items give an offset of 120 and x = -120, 0, 120.
		float xRange = (itemWidth * count + (itemOffset - itemWidth) * (count-1)) / 2 - itemWidth/2;
		localPos.x = -xRange;
		
		for (int i=0; i<count; i++)
		{
			items[i].transform.localPosition = localPos;
			localPos.x += itemOffset;
		}
	}
}
