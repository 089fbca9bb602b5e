using UnityEngine;

public class TimedDeath : MonoBehaviour
{
	public float lifetime = 1.0f;		
	
	// Update is called once per frame
	void Update ()
	{
		// Counts down in scaled time, so a pause with timeScale at zero also pauses the countdown.
		lifetime -= Time.deltaTime;
		
		if (lifetime <= 0)
		{
			Destroy(gameObject);
		}
	}
}
