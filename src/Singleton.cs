/*
 * Creates one component of each type T on demand, on a shared GameObject that survives scene
 * loads. SingletonManager builds that object on first use, and Instance adds T the first time it
 * is read.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : class
{
	private static T instance;
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = SingletonManager.Instance.AddComponent(typeof(T)) as T;
			}
			return instance;
		}
	}
	
	/// <summary>
	/// iOS requires instantiating generic class to support AOT
	/// </summary>
	public static void Instantiate()
	{
		instance = Instance;
	}
}

public class SingletonManager
{
	private static GameObject instance = null;
	public static GameObject Instance
	{
		get
		{
			if(instance == null) 
			{
				instance = new GameObject("- SingletonManager");
				GameObject.DontDestroyOnLoad(instance);
			}
			return instance;
		}
	}
}
