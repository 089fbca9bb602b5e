using UnityEngine;

public class MemoryUtils : MonoBehaviour
{
	public const string kLowMemory = "OnLowMemory";
	
	/// <summary>
	/// FindObjectsOfType returns only active objects, so inactive ones never get OnLowMemory.
	/// </summary>
	public static void SendLowMemoryMessage()
	{
		GameObject[] allObjects = FindObjectsOfType<GameObject>();
		if ( allObjects != null )
		{
			foreach ( GameObject go in allObjects )
			{
				// Use option to not report errors when function is missing.
				go.SendMessage( kLowMemory, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
}
