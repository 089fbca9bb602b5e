using UnityEngine;
using ThriftDataModel;

/// <summary>
/// A container of InventoryItems
/// </summary>
public class InventoryRow : MonoBehaviour{

    public InventoryItem[] rowItems;
    
    public int ItemsPerRow {
        get{
            return rowItems.Length;
        }
    }

    /// <summary>
    /// Hides the slots beyond the length of items. Slots are never turned back on here, so a row
    /// reused with more items keeps them hidden.
    /// </summary>
    public void InitRow ( Item[] items ){
        //if our row doesn't have any objects to init , return
        if(rowItems.Length == 0)
        {
            return;
        }
        for(int i = 0; i < rowItems.Length; ++i){

            if(items.Length > i){
                rowItems[i].InitItem( items[i]);
            } else {

                rowItems[i].gameObject.SetActive( false );
            }
        }
    }
}
