/*
 * Carries callbacks and hit details (attack info, source object, collision) for a popup shown
 * after death.
 */
using System;
using UnityEngine;

public class ContinueAfterDyingPopupModel : StandardPopupDataModel
{
	public static ContinueAfterDyingPopupModel Instance = null;

	public Action cancelAction;
	public Action resumeAction;
	public AttackInfo damage;
	public GameObject sourceObject;
	public Collision collision;
}
