/*
 * Holds two sound clips and two fonts; InstanceProxy passes each new copy to Inflate.
 */
using UnityEngine;

public class PrefabInflator : MonoBehaviour
{
	public AudioClip sound1;
	public AudioClip sound2;
	
	public UIFont font1;
	public UIFont font2;
	
	public void Inflate(GameObject instance)
	{
	}
}
