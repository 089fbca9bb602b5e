using UnityEngine;

/// <summary>
/// For scene-specific singletons that should be cleaned up when the scene ends.
/// Create game objects in the hierarchy as needed.
/// This uses Find so is inefficient really only good for a few accesses to the instance during the scene, such as Play again type situations.
/// </summary>
public class PerSceneSingletonBase : MonoBehaviour
{
	public bool	isEnabled = true;
}

/// <summary>
/// The found instance is cached until OnDestroy clears it. Overrides of OnDestroy must call the
/// base.
/// </summary>
public class PerSceneSingleton<RealType> : PerSceneSingletonBase where RealType : PerSceneSingletonBase
{
	private static RealType instance;
	
	public static RealType Instance
	{
		// Logs when nothing is found. FindInstance is the quiet variant.
		get
		{
			var result = FindInstance();
			if (result == null) {
				Log.Error( "Holy toledo, there is no {0} in the scene?", typeof(RealType).FullName );
			}
			return result;
		}
	}
	
	public static RealType FindInstance()
	{
		if (instance != null) return instance;

		// isEnabled is checked only here, so a cached instance stays even if later disabled.
		var result = FindObjectOfType( typeof( RealType ) ) as RealType;
		
		// if it is found but not enabled, force null
		if (result != null && !result.isEnabled) result = null;
		
		// looking for multiple of the same with only one enabled
		if (result == null)
		{
			var list = FindObjectsOfType( typeof( RealType ) ) as RealType[];
			foreach (var o in list)
			{
				if (o.isEnabled) {
					result = o;
					break;
				}
			}
		}
		
		// A null result leaves nothing cached, so the next call searches the scene again.
		instance = result;
		return result;
	}
	
	public virtual void OnDestroy()
	{
		instance = null;
	}
}
