/*
 * Keeps a character's melee and ranged weapon objects attached to their anchor transforms and
 * switches which of them is visible. Initialize must run before the Use, Hide and Show methods,
 * since those call SetActive on both stored weapons without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterWeaponPlacementManager : MonoBehaviour
{
	public Transform		meleeWeaponAttach;
	public Transform		rangedWeaponAttach;

	public GameObject meleeWeapon;
	public GameObject rangedWeapon;

	public List<GameObject> testWeapons = new List<GameObject>();
	
	/// <summary>
	/// Every test weapon is deactivated first. Each real weapon is then attached to its anchor
	/// through MakeChild and starts inactive, so nothing shows until a Use or Show method is
	/// called.
	/// </summary>
	public void Initialize(GameObject meleeWeapon, GameObject rangedWeapon)
	{
		foreach(GameObject go in testWeapons)
		{
			go.SetActive(false);
		}

		this.meleeWeapon = meleeWeapon;
		meleeWeaponAttach.MakeChild(this.meleeWeapon.transform);
		meleeWeapon.SetActive(false);

		this.rangedWeapon = rangedWeapon;
		rangedWeaponAttach.MakeChild(this.rangedWeapon.transform);
		rangedWeapon.SetActive(false);
	}

	private void Update()
	{
		
	}
	
	/// <summary>
	/// Returns the weaponHook transform of the ranged weapon's GunController. It returns null when
	/// there is no ranged weapon or when that weapon has no GunController.
	/// </summary>
	public Transform GetMuzzlePoint()
	{
		Transform result = null;
		if(rangedWeapon != null)
		{
			GunController gunController = rangedWeapon.GetComponent<GunController>();
			if(gunController != null)
			{
				result = gunController.weaponHook.transform;
			}
		}

		return result;
	}

	public void UseMeleeWeapon()
	{
		meleeWeapon.SetActive(true);
		rangedWeapon.SetActive(false);
	}

	public void UseRangedWeapon()
	{
		meleeWeapon.SetActive(false);
		rangedWeapon.SetActive(true);
	}

	public void HideWeapons()
	{
		meleeWeapon.SetActive(false);
		rangedWeapon.SetActive(false);
	}

	public void ShowAllWeapons()
	{
		meleeWeapon.SetActive(true);
		rangedWeapon.SetActive(true);
	}
}
