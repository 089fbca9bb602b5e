/*
 * Shows the player's gift inbox in a pooled table. Once startup finishes, it snapshots the inbox
 * into gifts, destroys the empty-inbox placeholder when there is at least one gift, and registers
 * itself as the table's item factory. Profile updates replace the snapshot. The table asks this
 * class for counts, heights and rows, and hands rows back through ReleaseItem so that GetItem can
 * reuse them.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using ThriftProtocol;

public class InboxSceneController : SceneControllerBase, TableItemFactory
{
	#region Public properties

	public GameObject StandardGiftPrefab;
	public UIPoolTable Table;
	public UIScrollView ScrollView;
	public UIWidget ScrollContainer;
	public GameObject EmptyInboxItem;

	#endregion

	#region Private Properties

	/// <summary>
	/// Snapshot of the inbox values; it stays null until a callback finds a non-null inbox.
	/// </summary>
	private List<Gift> gifts;
	private List<GameObject> pool = new List<GameObject>();

	#endregion

	#region Unity API
	
	void Start()
	{		
		// Top Menu
		PersistentSceneObjects persistentSceneObjects = GetComponent<PersistentSceneObjects>();
		TopHUDController topHUDController = persistentSceneObjects.GetPersistentObjectComponent<TopHUDController>();
		topHUDController.heading.text = "수신함";
		topHUDController.subHeading.text = string.Empty;

		// Load the item into the table
		Singleton<StartupManager>.Instance.Callback( () =>
		{
			var inbox = Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox;
			if (inbox == null)
			{
				return;
			}
			gifts = inbox.Values.ToList();

			var width = ScrollContainer.width;

			if(gifts.Count > 0)
			{
				Destroy(EmptyInboxItem);
			}
			
			Table.SetItemPool(this);
		});
		// Updates only replace the gifts list; the placeholder and the table's item pool are not
		// touched here.
		Singleton<UserProfileManager>.Instance.Updated += delegate(UserProfile newUserProfile)
		{
			var inbox = Singleton<UserProfileManager>.Instance.UserProfile.GiftInbox;
			if (inbox == null)
			{
				return;
			}
			gifts = inbox.Values.ToList();
		};
	}

	#endregion
	
	#region TableItemFactory
	
	public int GetItemCount()
	{
		return gifts.Count;
	}
	
	/// <summary>
	/// Takes the first pooled row when one exists, else instantiates the prefab; either way the row
	/// is initialised with the gift at index.
	/// </summary>
	public GameObject GetItem( int index )
	{
		GameObject newItem;
		
		// Resolve item prefab
		var gift = gifts[index];
		var prefab = StandardGiftPrefab;
		
		// Use pooled item if available
		if ( pool.Count > 0 )
		{
			newItem = pool[0];
			pool.Remove( newItem );
		}
		else
		{
			// Otherwise create a new one
			newItem = Instantiate(prefab) as GameObject;
		}

		// Format controller
		var inboxItemController = newItem.GetComponent<InboxItemController>();

		inboxItemController.Initialize(
			gift,
			Table,
			ScrollView
		);
		
		return newItem;
	}
	
	/// <summary>
	/// Every row reports the prefab's height; index and width are ignored.
	/// </summary>
	public int GetItemHeight( int index, int atWidth )
	{
		UIWidget widget = StandardGiftPrefab.GetComponent<UIWidget>();
		return widget.height;
	}
	
	/// <summary>
	/// Released rows are kept for GetItem to reuse instead of being destroyed.
	/// </summary>
	public void ReleaseItem( GameObject item )
	{
		pool.Add( item );
	}
	
	#endregion
}
