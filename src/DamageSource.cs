/*
 * Interface for sources that refresh their damage modifiers on request.
 */
using UnityEngine;

public interface DamageSource {
	void UpdateDamageModifiers();
}
