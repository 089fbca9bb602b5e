/*
 * Tags GameObjects with a string key through the ReferenceKey component and finds them by that
 * key. The lookups search the given object and its descendants and return the first match, all
 * matches, or the components on matching objects. HasReferenceKey checks only the object itself.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("ReferenceKey")]
public class ReferenceKey : MonoBehaviour
{
	public string key;
}

public static class ReferenceKeyUtils
{
	public static GameObject GameObjectForKey( this GameObject g, string wanted )
	{
		if ( g == null ) return null;
		// Inactive descendants are skipped, because GetComponentsInChildren is called without
		// includeInactive. Only the first match in that order is returned.
		foreach ( ReferenceKey rk in g.GetComponentsInChildren<ReferenceKey>() )
		{
			if ( rk.key == wanted ) return rk.gameObject;
		}
		return null;
	}
	
	public static T ComponentForKey<T>( this GameObject g, string wanted ) where T : Component
	{
		var gobj = g.GameObjectForKey( wanted );
		if ( gobj != null ) return gobj.GetComponent<T>();
		return null;
	}

	public static List<GameObject> GameObjectsForKey( this GameObject g, string wanted )
	{
		var list = new List<GameObject>();
		if ( g == null ) return list;
		
		foreach ( ReferenceKey rk in g.GetComponentsInChildren<ReferenceKey>() )
		{
			if ( rk.key == wanted ) list.Add( rk.gameObject );
		}
		return list;
	}
	
	public static List<T> ComponentsForKey<T>( this GameObject g, string wanted ) where T : Component
	{
		var list = new List<T>();
		if ( g == null ) return list;

		foreach ( ReferenceKey rk in g.GetComponentsInChildren<ReferenceKey>() )
		{
			// Adds every T on each matching object, so one object can add several entries.
			if ( rk.key == wanted ) list.AddRange( rk.GetComponents<T>() );
		}
		return list;
	}
	
	public static bool HasReferenceKey( this GameObject g, string key )
	{
		foreach ( ReferenceKey rk in g.GetComponents<ReferenceKey>() )
		{
			if ( rk.key == key ) return true;
		}
		return false;
	}
}
