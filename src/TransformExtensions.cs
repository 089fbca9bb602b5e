/// <summary>
/// Returns a child (or this) transform by the name requested.
/// This is a very heavy function and should not be called more than is necessary.
/// name = The name to search for.
/// Returns null if the child is not found.
/// </summary>
using UnityEngine;

public static class  TransformExtensions {
	/// <summary>
	/// Depth-first search that checks the parent itself first and returns the first match in child
	/// order. Every descendant may be visited. parent must not be null.
	/// </summary>
	public static Transform FindRecursive( this Transform parent, string name )
	{
	    if( parent.name.Equals(name) ) return parent;
		
	    foreach( Transform child in parent )
	    {
	        if( child.name.Equals(name) )
	            return child;
			
	        Transform deepChild = child.FindRecursive( name );
	        if( deepChild != null && deepChild.name.Equals(name) )
	            return deepChild;
	    }
		
	    return null;
	}

	/// <summary>
	/// Puts child under this transform at the local origin, unrotated and at scale 1.
	/// </summary>
	public static void MakeChild( this Transform parent, Transform child )
	{
		Utilities.ReparentTransformWRT( parent, child );
	}

	public static void AddLocalPosition( this Transform transform, Vector3 delta )
	{
		transform.localPosition += delta;
	}
}
