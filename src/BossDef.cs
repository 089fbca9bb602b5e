/*
 * Serializable boss settings keyed by enemyId, holding a second set of ranged attack values.
 */
using UnityEngine;

[System.Serializable]
public class BossDef
{
	public int enemyId;
	
	public float rateOfFire2;	// flurry			
	public float lengthOfAttack2;
	public float frequencyOfAttack2;
	public float warningDuration2;	
	public float dpRanged2;	// flurry
	public bool fireMovement2;
}
