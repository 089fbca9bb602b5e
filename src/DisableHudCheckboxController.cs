/*
 * Mirrors the "disableHud" PlayerPrefs integer in the sibling UIToggle: a nonzero stored value
 * checks the box at Start, and onToggle writes 1 or 0 back.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class DisableHudCheckboxController : MonoBehaviour
{
	private UIToggle checkBox;

	private void Start()
	{
		checkBox = base.transform.GetComponent<UIToggle>();
		int @int = PlayerPrefs.GetInt("disableHud");
		if (checkBox != null && @int != 0)
		{
			checkBox.value = Convert.ToBoolean(@int);
		}
	}

	public void onToggle()
	{
		if (checkBox != null)
		{
			PlayerPrefs.SetInt("disableHud", checkBox.value ? 1 : 0);
		}
	}
}
