/*
 * On Awake it creates the StartupManager singleton; its constructor does nothing.
 */
using UnityEngine;

public class InitializationManager : Singleton<InitializationManager> 
{
	
	public InitializationManager() 
	{		
		
	}
	
	public void Awake() 
	{
		Singleton<StartupManager>.Instantiate();
	}
}
