/*
 * Shows a damage overlay, either as a 0.8 second pulse or held on, and exposes a static instance
 * that Start sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageUI : MonoBehaviour {
        
	public static DamageUI instance;

	// set in editor
	public GameObject damageUIElement;

    private bool alwaysOn;

	// Use this for initialization
	void Start () {
		instance = this;
	}

    public void PulseDamageEffect() {
        // StopDamageEffect does not clear alwaysOn, so pulses stay ignored after a held effect.
        if (alwaysOn) return;
        // Restarting the pulse means a running one cannot hide the new one early.
        StopAllCoroutines();
        StartCoroutine(PulseDamageCoroutine());
    }

    public void ShowDamageEffect() {
        alwaysOn = true;
        StopAllCoroutines();
        damageUIElement.SetActive(true);
    }

    public void StopDamageEffect() {
        StopAllCoroutines();
        damageUIElement.SetActive(false);
    }

    IEnumerator PulseDamageCoroutine() {
        damageUIElement.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        damageUIElement.SetActive(false);
    }
}
