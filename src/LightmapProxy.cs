using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Lightmap proxy.
///
/// I couldn't run LightmapProxy directly because having a large number of scripts
/// with a LightmapSettings scriptable object was causing GC to never be able to reclaim
/// memory.  Asset bundles are no longer storing the scriptable object version of the map
/// data so they all have the same LightmapSettings dependency - not what we want.  It's not 
/// possible to apply the lightmaps directly to LightmapSettings, either.  
/// </summary>
[AddComponentMenu("Game/Rendering/Lightmap Proxy")]
public class LightmapProxy : BaseProxy<Texture2D>
{
	public Texture2D content = null;		
	public int       mapIndex = -1;		// -1 is a sentinel value, we have no lightmap 
	
	public LightmapProxy()
	{
	}
	
    /// <summary>
    /// Appends this object's maps after the lightmaps already active, then shifts renderer indices
    /// by the old count. With 3 active maps, a renderer at index 1 becomes 4.
    /// </summary>
    public static void ApplyLightmaps(GameObject owner) 
    {
		// Gather all of the lightmaps loaded into this game object hierarchy
		// This is very slow currently, we should preprocess it into
		// the scene or skip the array of objects and iterate the hierarchy directly.
		// It's also a bit confusing since an object always has at least 3 or 4
		// lightmap slots, even if many of them go unused.
		// Order the maps by their original index order.
		List<Texture2D> allMaps = new List<Texture2D>();
		
		// Reads proxies on the owner only, but shifts renderers in all children, including
		// inactive ones.
		LightmapProxy[] proxies = owner.GetComponents<LightmapProxy>();
		foreach(LightmapProxy proxy in proxies)
		{
			// Sanity checks
			if (proxy.content == null)
			{
				// Placeholder for maps that don't exist
				continue;
			}
			if (proxy.mapIndex < 0)
			{
				continue;
			}
			
			// Grow the array if needed
			while (allMaps.Count <= proxy.mapIndex)
			{
				allMaps.Add(null);
			}
			
			allMaps[proxy.mapIndex] = proxy.content;
			// Cleared so a later call does not collect the same texture again.
			proxy.content = null;
		}
		
		Log.Info("LightmapProxy.ApplyLightmaps found " + allMaps.Count + " maps, there are currently " + LightmapSettings.lightmaps.Length + " already active.");	
		
		// Hopefully we found something.
		if (allMaps.Count <= 0)
		{
			// When nothing is found, renderer indices are left unshifted.
			return;
		}
		
		// Clone the lightmaps array so we can add our new data, resetting the mapping indices as we go.
		int originalArraySize = LightmapSettings.lightmaps.Length;
		LightmapData[] newData = new LightmapData[originalArraySize + allMaps.Count];
		for(int i=0; i<originalArraySize; i++)
		{
			newData[i] = LightmapSettings.lightmaps[i];
		}
		
		for(int j=0; j<allMaps.Count; j++)
		{
			newData[originalArraySize+j] = new LightmapData();
			newData[originalArraySize+j].lightmapFar = allMaps[j];
		}
		
		LightmapSettings.lightmaps = newData;

		// The maps are pointer pairs.  Your index into the array
		// points to the tuple (or prepackaged data since in the future
		// we'll be generating paired combined "near" and "far" maps).  New lightmaps
		// combine old maps in the array, so we now need all of these renderers
		// to point at the right index in the array.
		Renderer[] renderers = owner.GetComponentsInChildren<Renderer>(true);
		foreach(Renderer renderer in renderers)
        {
            // -1 means no lightmap and must stay unshifted.
            if (renderer.lightmapIndex > -1)
            {
                renderer.lightmapIndex += originalArraySize;
            }
        }
    }
		
	protected override IEnumerator ProcessAsset(Texture2D t)
	{
		Log.Info("LightmapProxy was given texture for index " + mapIndex);
		content = t;
		yield break;
	}
}
