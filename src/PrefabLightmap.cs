/*
 * At Awake, inserts the prefab's own lightmap textures into the scene's lightmap array and points
 * its child mesh renderers at them. LoadLightmaps reuses scene slots that have no far lightmap and
 * appends slots for the rest. It stores the chosen indices in lightmapSlots, which UnloadLightmaps
 * uses later to clear those slots.
 */
using UnityEngine;
 
public class PrefabLightmap : MonoBehaviour
{
	public Texture2D[] lightmaps;
	/// <summary>
	/// lightmapSlots[i] is the scene lightmap index given to lightmaps[i]; it stays null until a
	/// load with at least one lightmap has run.
	/// </summary>
	private int[] lightmapSlots;
	
	void Awake ()
	{
		LoadLightmaps();
	}
	
	void OnDestroy ()
	{
	}
	
	public void LoadLightmaps () {
		
		if (lightmaps.Length == 0){
			return;
		}
		
		LightmapData[] sceneLightmaps = LightmapSettings.lightmaps;
		
		// Find empty slots
		int maxSlots = 0;
		lightmapSlots = new int[lightmaps.Length];
		for (int i=0; i<sceneLightmaps.Length; ++i){
			if (sceneLightmaps[i].lightmapFar == null){
				lightmapSlots[maxSlots++] = i;
			
				if (maxSlots == lightmapSlots.Length){
					break;
				}
			}
		}

		// Create new slots at the end
		int newSlots = lightmaps.Length - maxSlots;
		// Example: 3 prefab lightmaps and a 5-slot scene whose only empty slot is index 2 give
		// slots 2, 5 and 6.
		for (int i=0; i<newSlots; ++i){
			lightmapSlots[maxSlots++] = sceneLightmaps.Length + i;
		}
		
		LightmapData[] combinedLightmaps = new LightmapData[sceneLightmaps.Length + newSlots];
		for (int i=0; i<sceneLightmaps.Length; ++i){
			combinedLightmaps[i] = sceneLightmaps[i];
		}
		for (int i=0; i<newSlots; ++i){
			combinedLightmaps[sceneLightmaps.Length + i] = new LightmapData();
		}

		for (int i=0; i<lightmaps.Length; ++i){
			combinedLightmaps[lightmapSlots[i]].lightmapFar = lightmaps[i];
		}
		
		LightmapSettings.lightmaps = combinedLightmaps;
		
		// fix up Renderer references
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer renderer in renderers){
			if (renderer.lightmapIndex >= 0 && renderer.lightmapIndex < lightmapSlots.Length){
				// A renderer's index is read as a position in the prefab's lightmaps list and
				// remapped to that entry's scene slot.
				renderer.lightmapIndex = lightmapSlots[renderer.lightmapIndex];
			}
		}		
	}
	
	public void UnloadLightmaps () {
		
		if (lightmapSlots == null){
			return;
		}
		
		LightmapData[] combinedLightmaps = new LightmapData[LightmapSettings.lightmaps.Length];
		for (int i=0; i<combinedLightmaps.Length; ++i){
			combinedLightmaps[i] = LightmapSettings.lightmaps[i];
		}		
		
		for (int i=0; i<lightmapSlots.Length; ++i){
			combinedLightmaps[lightmapSlots[i]].lightmapFar = null;
		}
		
		LightmapSettings.lightmaps = combinedLightmaps;
	}
}
