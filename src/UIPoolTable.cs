/*
 * Table that builds one empty placeholder widget per row and fills only the rows the panel can
 * see, using items from a TableItemFactory. SetItemPool creates and lays out the placeholders.
 * Each frame, Update gives newly visible rows an item from GetItem and returns the items of rows
 * that scrolled out through ReleaseItem, tracking them by row index in visibleChildren.
 * UpdateItems returns all items, destroys the placeholders and rebuilds them from the same
 * factory, so SetItemPool must be called first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pooling version of UITable
/// </summary>
public class UIPoolTable : UITable {

    TableItemFactory itemPool;

    Dictionary<int, GameObject> visibleChildren = new Dictionary<int, GameObject>();
    
    public void SetItemPool( TableItemFactory items ){
        
        Init();
        itemPool = items;
        for(int i = 0; i < itemPool.GetItemCount(); ++i){

            var holder = NGUITools.AddWidget<UIWidget>( this.gameObject);
            mChildren.Add(holder.transform );
            holder.pivot = UIWidget.Pivot.TopLeft;
            holder.leftAnchor.target = mPanel.transform;
            holder.rightAnchor.target = mPanel.transform;
            holder.rightAnchor.absolute = 1;
            holder.width = ( int )mPanel.width;
            // Each row's height comes from the factory for the panel width, so rows can differ in
            // height.
            holder.height = itemPool.GetItemHeight( i, holder.width);
        }
        Reposition();
    }

    public void UpdateItems(){
        foreach( KeyValuePair<int,GameObject> kv in visibleChildren ){

            // Items are detached before the placeholders are destroyed below, so destroying a
            // placeholder does not take a pooled item with it.
            kv.Value.transform.parent = null;
            kv.Value.SetActive( false);
            itemPool.ReleaseItem( kv.Value);
        }
        visibleChildren.Clear();
        foreach( Transform child in children){

            child.transform.parent = null;
            Object.Destroy( child.gameObject);
        }
        children.Clear();
        SetItemPool( itemPool);
    }
    protected override void Start(){
        Init();
    }
    /// <summary>
    /// Left empty, so the base class's LateUpdate does not run for this table.
    /// </summary>
    protected override void LateUpdate(){
    }

    void Update(){

        for(int i = 0; i < children.Count; ++i){
            bool isVisible = mPanel.IsVisible( children[i].GetComponent<UIWidget>());
            GameObject currentItem = null;
            visibleChildren.TryGetValue( i, out currentItem);
            if(isVisible && currentItem == null){

                GameObject item = itemPool.GetItem(i);
                visibleChildren[ i ] = item;

                //parent the item to the table item, which is stretched out to the appropriate
                //amount
                Transform itemTransform = item.transform;
                itemTransform.parent = children[ i].transform;
                
                itemTransform.localPosition = Vector3.zero;
                itemTransform.localRotation = Quaternion.identity;
                itemTransform.localScale = Vector3.one;

				// The item takes its placeholder's layer so it draws on the same layer as the
				// table.
				item.layer = children[i].gameObject.layer;
                
                UIWidget itemWidget = item.GetComponent<UIWidget>();
                itemWidget.width = Mathf.RoundToInt( mPanel.width);
                ListUtil.AnchorWidth( mPanel.transform, itemWidget );
                NGUITools.SetActive( item, true );
            }
            else if( !isVisible && currentItem != null){

                var item = currentItem;
                visibleChildren.Remove( i);
                item.transform.parent = null;
				item.SetActive( false );
                itemPool.ReleaseItem( item);
            }
        }
    }
}
