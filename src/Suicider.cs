/*
 * Lives one second, then turns off emission on all child particle systems once, shrinks to zero
 * over a quarter second and destroys itself.
 */
using UnityEngine;

public class Suicider : MonoBehaviour 
{
	float life = 1.0f;
	float die = 0.25f;
	
	Vector3 originalScale;
	bool disabled = false;
	
	void Start () 
	{
		originalScale = transform.localScale;
	}
	
	void Update () 
	{
		life-=Time.deltaTime;
		if( life<=0.0f )
		{
			if( !disabled ) 
			{
				disabled = true;
				ParticleSystem[] particleSystemsInChildren = GetComponentsInChildren<ParticleSystem>();
				foreach( ParticleSystem p in particleSystemsInChildren ) 
				{
					p.enableEmission = false;
				}
			}
			
			// The scale factor falls from 1 at life 0 to 0 at life -0.25; for example, life -0.1
			// gives 0.6.
			float t = (die+life)/die;
			
			transform.localScale = originalScale*t;
			
			if( t<0.0f )
				GameObject.Destroy(gameObject);
		}
	}
}
