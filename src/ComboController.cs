/*
 * Tracks a kill count that drops by one every degradeTime seconds without a kill and maps it to a
 * combo multiplier from 1 up to maxCombo.
 */
using UnityEngine;

public class ComboController : MonoBehaviour {

	public int maxCombo;

	public int maxKillStreak;

	public float degradeTime;

	[HideInInspector]
	public int currCombo = 1;

	[HideInInspector]
	public int currKillCount = 0;

	private float currTime = 0f;

	[HideInInspector]
	public bool crossedComboThreshhold = false;

	// Use this for initialization
	void Start () 
	{
		currTime = degradeTime;
	}

	// Update is called once per frame
	void Update () 
	{
		currTime -= Time.deltaTime;

		if (currTime < 0f)
		{
				currTime = degradeTime;

				currKillCount--;

				if (currKillCount < 0)
				{
					currKillCount = 0;
				}

				// Integer maths: with maxCombo 4 and maxKillStreak 6, a count of 3 gives 1 + 3*3/6
				// = 2, and counts of 6 or more cap at 4.
				currCombo = 1 + Mathf.Min(currKillCount, maxKillStreak) * (maxCombo - 1) / maxKillStreak;
		}
	}

	public void IncreaseKillCount(int amount)
	{
		currTime = degradeTime;

		currKillCount += amount;
 
		int oldComboCount = currCombo;

		currCombo = 1 + Mathf.Min(currKillCount, maxKillStreak) * (maxCombo - 1) / maxKillStreak;

		if (oldComboCount != currCombo)
		{
			crossedComboThreshhold = true;
		}
	}

	public void ResetComboCount()
	{
		currKillCount = 0;
		currCombo = 1;
	}
}
