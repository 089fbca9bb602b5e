/*
 * At Start, copies the UV coordinates of every skinned mesh below this object; then, on the iPhone
 * player only, each frame writes those copies back into both the uv and uv1 channels of the shared
 * meshes. Camera locations pair an id with a location object and a model object.
 */
using UnityEngine;
using System.Collections.Generic;

public enum TurntableCameraLocationId
{
	MainMenu,
	CharacterPrep,
	CharacterDetail,
	GearDetail,
	CharacterLevelup,
	MissionResults,
	Invalid,
}

[System.Serializable]
public class TurntableCameraLocation
{
	public TurntableCameraLocationId locationId;
	public GameObject locationObject;
	public GameObject modelObject;
}

public class CharacterTurntableInstance : MonoBehaviour {
	public List<TurntableCameraLocation> cameraLocations;
	private SkinnedMeshRenderer[] renderers;
	private Vector2[] robotUVs, carUVs;
	private Vector2[][] meshUVs;
	private SkinnedMeshRenderer carMeshRenderer, robotMeshRenderer;
	// Use this for initialization
	void Start()
	{
		StoreMeshUVs();
	}
	
	// Update is called once per frame
	void Update()
	{
		UpdateMeshes();
	}

	private void StoreMeshUVs()
	{
		// Passing true includes inactive children, so the meshes of the hidden model are cached
		// too.
		renderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
		meshUVs = new Vector2[renderers.Length][];
		
		for (int i = 0; i<renderers.Length; i++)
		{
			Vector2[] UVs;
			SkinnedMeshRenderer renderer = renderers[i];
			
			// The name is lowercased before the suffix test; any renderer not matched counts as
			// robot, and with several of one kind the field keeps the last.
			if (renderer.name.ToLower().EndsWith("car_mesh") ||
				renderer.name.ToLower().EndsWith("truck_mesh") ||
				renderer.name.ToLower().EndsWith("trex_mesh"))
			{
				UVs = carUVs  = new Vector2[renderer.sharedMesh.uv.Length];
				carMeshRenderer = renderer;
			}
			else
			{
				UVs = robotUVs  = new Vector2[renderer.sharedMesh.uv.Length];
				robotMeshRenderer = renderer;
			}
			
			// The cache is its own array, kept apart from the mesh.
			System.Array.Copy(renderer.sharedMesh.uv, UVs, UVs.Length);
			meshUVs[i] = UVs;
		}
	}

	private void UpdateMeshes()
	{
	    if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			for(int i=0; i < renderers.Length; i++)
			{
				Vector2[] UVs;

				SkinnedMeshRenderer renderer = renderers[i];
			
				UVs = meshUVs[i];
				
				renderer.sharedMesh.uv = UVs;
				renderer.sharedMesh.uv1 = UVs;
			}
		}
	}

	void DoRender(SkinnedMeshRenderer renderer)
	{
		Graphics.DrawMeshNow(renderer.sharedMesh, renderer.transform.position, renderer.transform.rotation);
	}
}
