using System;
using UnityEngine;

/// <summary>
/// One form of an Actor (an entry of characterForms): the mesh root that is shown for it, its
/// speed, the point projectiles aim at, its combat behaviors and weapons. The data-model (CMS)
/// weapon is instantiated at spawn time and attached under weaponHook, which must lie under
/// gameObject so that the weapon is found among the form's children.
/// </summary>
[Serializable]
public class CharacterFormInfo
{
	public CharacterForm form;
	public GameObject gameObject;
	public float speed;
	public GameObject hitTarget;
	public Transform weaponHook;
	public CombatBehavior[] combatBehaviors = new CombatBehavior[0];
	public EnemyWeaponRanged secondaryWeapon;

	GameObject cmsWeaponObject;

	/// <summary>
	/// The weapon attached last by AttachWeaponObject, or null.
	/// </summary>
	public EnemyWeaponRanged CMSWeapon()
	{
		return cmsWeaponObject != null ? cmsWeaponObject.GetComponent<EnemyWeaponRanged>() : null;
	}

	/// <summary>
	/// Detaches and destroys the weapon attached before, then parents the new one to the hook at
	/// its origin. Null only removes the previous weapon (a cached enemy being reused).
	/// </summary>
	public void AttachWeaponObject(GameObject weapon)
	{
		if (cmsWeaponObject != null)
		{
			cmsWeaponObject.transform.parent = null;
			UnityEngine.Object.Destroy(cmsWeaponObject);
		}
		cmsWeaponObject = weapon;
		if (weapon != null)
		{
			weapon.transform.parent = weaponHook;
			weapon.transform.localPosition = Vector3.zero;
			weapon.transform.localRotation = Quaternion.identity;
		}
	}
}
