/*
 * Once Fire is called, raises the object at a set speed until it has climbed riseAmount, while
 * spinning it about the world up axis every frame.
 */
using UnityEngine;

public class RiseAndSpin : MonoBehaviour
{	
	public float riseAmount;
	public float riseSpeed;
	public float spinSpeed;
	
	public bool started = false;
	
	private float yTarget;
	private float spinAngle;
	
	// Use this for initialization
	void Start ()
	{
		// The target height is fixed from the position at Start, not at Fire.
		yTarget = transform.position.y + riseAmount;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!started)
		{
			return;
		}
		
		if (transform.position.y < yTarget)
		{
			float newY = transform.position.y + riseSpeed * Time.deltaTime;	
			transform.position = new Vector3(transform.position.x, newY, transform.position.z);
		}
		
		spinAngle += spinSpeed * Time.deltaTime;		
		Quaternion spinRot = Quaternion.AngleAxis(spinAngle, Vector3.up);
		// Replaces the whole rotation with pure yaw.
		transform.rotation = spinRot;
	}
	
	public void Fire()
	{
		started = true;	
	}
}
