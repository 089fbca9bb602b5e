using UnityEngine;
using ThriftDataModel;
using System;


/// <summary>
/// Intended to work with non-scrollable UIPanels.
/// 
/// When placed on the same object as an ItemIcon, when the ButtonController is triggered
/// (by on press), it will display an itemDescription popup.  This popup's fields must be
/// set with either SetDetails, or an ItemIcon attached (eg., by parenting both to the same node,
/// or explicitly attaching a parent node's ItemIcon).
/// </summary>
public class ItemDescriptionButtonController : ButtonController {

	public ItemIcon itemIcon;
	public GameObject firstTimeHelpIcon;

	private string message;
	private string title;
	private System.Action onBegin;
	private System.Action onEnd;

	private Item currentItem;

	/// <summary>
	/// At Awake currentItem is always null, so this branch always hides the help icon.
	/// SetDetailsWithItemFirstTimeIconDisplay shows it later.
	/// </summary>
	private void Awake()
	{  
		if(firstTimeHelpIcon != null)
		{
			if(currentItem != null && !Singleton<ItemVisitedTracker>.Instance.IsVisited(currentItem))
			{
				firstTimeHelpIcon.SetActive(true);
			}
			else
			{   
				firstTimeHelpIcon.SetActive(false);
			}
		}
	}

	public void SetDetails(string asset, int bundleId, string popupTitle, string popupMessage, System.Action onShow = null, System.Action onClose = null, ItemIcon icon = null) {
		
		if(icon != null) {
			this.itemIcon = icon;
		}
		else if(this.itemIcon == null) {
			this.itemIcon = GetComponent<ItemIcon>();
		}

		// Points the base button at ShowPopup on this object, which it calls by name.
		target = gameObject;
		functionName = "ShowPopup";

		this.message = popupMessage;
		this.title = popupTitle;
		itemIcon.setIcon(asset, bundleId);

		this.onBegin = onShow;
		this.onEnd = onClose;
	}

	public void SetDetails(Item item, System.Action onShow = null, System.Action onClose = null, ItemIcon icon = null) {

		SetDetails(item.AssetName, Singleton<DataModelManager>.Instance.DataModel.GetItemBundleId(item), 
			item.DisplayName, item.Description, onShow, onClose, icon);
	}

	public void SetDetailsWithItemFirstTimeIconDisplay(Item item, System.Action onShow = null, System.Action onClose = null, ItemIcon icon = null)
	{

		SetDetails(item, onShow, onClose, icon);
		// Must be set after SetDetails. Only this path sets currentItem, so only it marks items
		// visited.
		currentItem = item;
		
		if(firstTimeHelpIcon != null)
		{
			if(!Singleton<ItemVisitedTracker>.Instance.IsVisited(item))
			{
				firstTimeHelpIcon.SetActive(true); 
			}
		}
	}

	public void ShowPopup() {

		//the popup is only shown once the icon texture and the message have been set
		if(itemIcon.GetComponent<UITexture>().mainTexture == null || message == null) {
			return;
		}

		if(this.onBegin != null) {
			this.onBegin();
		}

		if(firstTimeHelpIcon != null && currentItem != null)
		{  
			Singleton<ItemVisitedTracker>.Instance.VisitItem(currentItem);
			firstTimeHelpIcon.SetActive(false);
		}

		TexturedPopupSceneModel popup = TexturedPopupSceneModel.OkWithTexture(
			itemIcon.GetComponent<UITexture>().mainTexture,
			title,
			message,
			onEnd
		);

		PopupManager.Show(popup);
	}
}
