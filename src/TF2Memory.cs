using UnityEngine;

public class TF2Memory
{
	/*
	 * Activates the GameObject and its children, destroys the meshes of its MeshFilters
	 * and then destroys the GameObject itself.
	 * 
	 * Reason being, MeshFilters generate runtime meshes, and destroying GameObjects
	 * without destroying these meshes results in a memory leak.
	 */
	public static void CleanGameObject(GameObject g)
	{
		// Inactive children are left out by GetComponentsInChildren, so everything is activated
		// first to reach all meshes.
		g.SetActive(true);
		g.SetChildrenActiveRecursively(true);
		
		MeshFilter[] meshFilters = g.GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter meshFilter in meshFilters)
		{
			// Reading .mesh gives the filter's own instance mesh, and that is what is destroyed
			// here.
			Object.DestroyImmediate(meshFilter.mesh);
		}

		// GetComponentsInChildren already includes g's own filters, so this pass only sees meshes
		// already destroyed above.
		meshFilters = g.GetComponents<MeshFilter>();
		foreach (MeshFilter meshFilter in meshFilters)
		{
			Object.DestroyImmediate(meshFilter.mesh);
		}
		
		Object.DestroyImmediate(g);
	}
}
