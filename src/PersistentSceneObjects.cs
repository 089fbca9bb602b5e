/*
 * On Awake, makes sure each configured prefab has one live instance. It reuses a tagged object
 * already in the scene whose name contains the prefab's name, or else instantiates one that is
 * kept across scene loads. It then moves that instance under the configured parent. The two
 * lookups read the instances recorded at that point, so they return null before Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistentSceneObjects : MonoBehaviour {
	public List< PersistentSceneObject >	persistentObjects;

	public void Awake() {
		InstantiatePersistentObjects();
	}
	
	private void InstantiatePersistentObjects() {
		foreach( PersistentSceneObject po in persistentObjects ) {
			string objectName = po.prefab.name;	
			GameObject existingObject = null;

			List< GameObject > objects = new List< GameObject >(
				GameObject.FindGameObjectsWithTag( "PersistentSceneObject" )
			);
							
			foreach( GameObject perObject in objects ) {
				// Contains rather than equality lets a clone named like "Name(Clone)" match its
				// prefab's name, and the first match wins.
				if( perObject.name.Contains( objectName ) ) {
					existingObject = perObject;
					break;
				}
			}
			
			if( existingObject == null ) {
				existingObject = Instantiate( po.prefab ) as GameObject;
				GameObject.DontDestroyOnLoad( existingObject );
			}
			
			po.SetInstance( existingObject );
									
			// Setting the parent keeps the world transform and rewrites the local values. The
			// local scale and position are saved here and restored after the move.
			Vector3 scale = existingObject.transform.localScale;
			Vector3 position = existingObject.transform.localPosition;
			
			existingObject.transform.parent = po.parentObject.transform;			
			existingObject.transform.localScale = scale;
			existingObject.transform.localPosition = position;

			UIRect[] uiRects = existingObject.GetComponentsInChildren< UIRect >();
			
			foreach( UIRect child in uiRects ) {
				// Each UI rect below the moved object is told that its parent changed, so it works
				// from the new hierarchy.
				child.ParentHasChanged();
			}
			
			if( existingObject.transform.parent != null ) {
				Transform[] transforms = existingObject.GetComponentsInChildren< Transform >();
				
				foreach( Transform trans in transforms ) {
					// Every descendant takes the new parent's layer so the whole object is drawn
					// along with the layer it now sits in.
					trans.gameObject.layer = existingObject.transform.parent.gameObject.layer;		
				}
			}
		}
	}

	/// <summary>
	/// Returns the first T found on any instance, in list order, or null if none has one.
	/// </summary>
	public T GetPersistentObjectComponent< T >() where T : Component {
		foreach( PersistentSceneObject po in persistentObjects ) {
			GameObject persistentObject = po.GetInstance();
			
			if( persistentObject != null ) {
				T component = persistentObject.GetComponent< T >();
				
				if( component != null ) {
					return component;
				}
			}	
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches on the prefab reference itself. It returns null for a prefab that is not listed.
	/// </summary>
	public GameObject GetPersistentObject( GameObject prefab ) {
		foreach( PersistentSceneObject po in persistentObjects ) {
			if( po.prefab == prefab ) {
				return po.GetInstance();
			}		
		}
		
		return null;
	}
}
