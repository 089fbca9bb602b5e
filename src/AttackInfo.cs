using UnityEngine;
using System;

[Serializable()]
public class AttackInfo : ICloneable
{
    public DamageSourceType damageType;
    public float damageAmount;
    public ParticleSystem impactParticles;
    public Vector3 targetVector;
    public AudioClip impactSfx;

    // scalar applied to the knock back based on the damage type
    public float KnockBackScalar {
        get {
            // Dino damage gets a quarter of the normal knock back, e.g. a force of 8 becomes 2.
            return damageType == DamageSourceType.Dino ? 0.25f : 1f;
        }
    }

    public object Clone()
    {
        // Shallow copy: particle system, clip and the other references are shared with the
        // original, only value fields are independent.
        return this.MemberwiseClone();
    }
}
