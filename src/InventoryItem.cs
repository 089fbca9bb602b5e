/*
 * Fills one inventory cell from an Item: its display name, the player's currency count looked up
 * by the item's Name, and the icon and description popup through ItemDescriptionButtonController.
 */
using UnityEngine;
using ThriftDataModel;

public class InventoryItem : MonoBehaviour{
    int itemCount;
    string itemName;
    public UILabel ItemName;
    public UILabel ItemCount;
    public ItemDescriptionButtonController ItemIcon;

    public void InitItem( Item item ){
        
        DataModel dataModel = Singleton<DataModelManager>.Instance.DataModel;
        
        ItemName.text = item.DisplayName;

        var count = Singleton<UserProfileManager>.Instance.UserProfile.GetCurrencyCount(item.Name);

        if(count > 0)
        {
            ItemCount.text = count.ToString();
        }
        else
        {
            // A count of zero or less hides the count label's parent rather than showing 0.
            ItemCount.transform.parent.gameObject.SetActive(false);  
        }
            
        string icon = item.AssetName;
        int bundle = dataModel.GetItemBundleId( item );
        ItemIcon.SetDetails(icon, bundle,item.DisplayName, item.Description); //Calling with no optional parameters because everything is default except title, message
    }
}
