using UnityEngine;

/// <summary>
/// Destroys its object once life seconds of enabled time have passed; disabling it pauses the
/// countdown.
/// </summary>
public class SelfDestruct : MonoBehaviour 
{
	public float life = 1;
	
	// Update is called once per frame
	void Update () 
	{
		life -= Time.deltaTime;
		if(life <= 0)
		{
			Object.Destroy(gameObject);
		}
	}
}
