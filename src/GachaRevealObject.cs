using System;
using UnityEngine;
using ThriftProtocol;

/// <summary>
/// Reveal items sort ascending by rarity.
/// </summary>
public class GachaRevealObject : MonoBehaviour,IComparable
{
	public Transform nextGearPos;
	public HolographicPrefabProxy proxy;
	public string gearName;
	public int gearPower;
	public int gearMaxLevel;
	public int gearLevel;
	public int[] gearStats;
	public int rarity;
	public int rateOfFire;
	public ItemType gearType;

	/// <summary>
	/// Comparers the specified obj.
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public int CompareTo(object obj)
	{
		if (obj == null)
		{
			// A null argument sorts before this object.
			return 1;
		}
		GachaRevealObject gearObj = obj as GachaRevealObject;
		// Equal rarities compare as 0; a non-GachaRevealObject argument throws
		// NullReferenceException.
		return this.rarity.CompareTo(gearObj.rarity);
	}
}
