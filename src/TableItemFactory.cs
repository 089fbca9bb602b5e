using UnityEngine;

/*
 * TableItemFactory is used by TableView to actually create/destroy the views.
 * I've followed the Factory pattern and included the word Factory, but in reality, 
 * this code can only work if there exists a way for TableView to:
 * 1) Get an item
 * 2) Return an item back to you to be recycled
 */
public interface TableItemFactory {
	/// <summary>
	/// Item height can change with the given width.
	/// </summary>
	int GetItemCount();
	GameObject GetItem(int index);
	int GetItemHeight(int index, int atWidth);
	void ReleaseItem(GameObject item);
}
