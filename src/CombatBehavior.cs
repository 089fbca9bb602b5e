using UnityEngine;

/// <summary>
/// Base for constant-running attack behaviors
/// </summary>
public class CombatBehavior : MonoBehaviour
{
	public virtual void Initialize() {}
	
	public virtual void SetDamage(float damage) {}
	
	public virtual void SetDamageMultiplier(float mult) {}
}
